-- Tables of the business classes for members, member types, member rules and activities, market rules; columns follow the models' fields.

CREATE TABLE IF NOT EXISTS `t_u_member` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `acc_no` varchar(100) NULL,
  `archives_no` varchar(100) NULL,
  `balance_s` decimal(18,4) NULL,
  `card_no` varchar(100) NULL,
  `cardnos` text NULL,
  `card_serial_no` varchar(100) NULL,
  `class_no` varchar(100) NULL,
  `consume_money` decimal(18,4) NULL,
  `create_time` datetime NULL,
  `freeze_money` decimal(18,4) NULL,
  `grant_date` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `intr_arch_no` varchar(100) NULL,
  `invalid_date` datetime NULL,
  `isgroup` int NULL,
  `isissue` int NULL,
  `last_mod_time` datetime NULL,
  `member_state` int NULL,
  `member_type` varchar(100) NULL,
  `name` varchar(100) NULL,
  `open_id` text NULL,
  `overage` decimal(18,4) NULL,
  `overdraw_amount` decimal(18,4) NULL,
  `password` text NULL,
  `present` decimal(18,4) NULL,
  `project_name` varchar(100) NULL,
  `remain_point` int NULL,
  `remark` text NULL,
  `salesman` text NULL,
  `source` text NULL,
  `tel` varchar(100) NULL,
  `thirdmoney` decimal(18,4) NULL,
  `thirdorder` text NULL,
  `thirdscore` int NULL,
  `total_consume` decimal(18,4) NULL,
  `total_exchange` int NULL,
  `total_money` decimal(18,4) NULL,
  `total_recharge` decimal(18,4) NULL,
  `total_score` int NULL,
  `weixin` text NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_u_member_type` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `accrule_code` varchar(100) NULL,
  `card_cost` decimal(18,4) NULL,
  `checkin_standard` text NULL,
  `hotel_code` varchar(100) NULL,
  `integral` text NULL,
  `level` varchar(100) NULL,
  `link_code` varchar(100) NULL,
  `out_time` datetime NULL,
  `overdraw` int NULL,
  `recharge` int NULL,
  `remark` text NULL,
  `reserve_time` datetime NULL,
  `system_default` text NULL,
  `type_code` varchar(100) NULL,
  `type_name` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_accrule` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `accrulename` varchar(100) NULL,
  `accruletype` varchar(100) NULL,
  `activities_id` bigint NULL,
  `daymoney` decimal(18,4) NULL,
  `hotel_code` varchar(100) NULL,
  `point` float NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_promotionrule` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `deductpoint` text NULL,
  `hotel_code` varchar(100) NULL,
  `needpoint` int NULL,
  `newtypecode` varchar(100) NULL,
  `oldtypecode` varchar(100) NULL,
  `operater` text NULL,
  `remark` text NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_point_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `cardnumber` text NULL,
  `checkintime` datetime NULL,
  `checkouttime` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `memberid` int NULL,
  `money` decimal(18,4) NULL,
  `operatetime` datetime NULL,
  `operator` varchar(100) NULL,
  `order_no` varchar(100) NULL,
  `point` int NULL,
  `pointtype` int NULL,
  `price` decimal(18,4) NULL,
  `price_plan_code` varchar(100) NULL,
  `remark` text NULL,
  `room_no` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_point_exchange_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `cardnumber` text NULL,
  `exchangetime` datetime NULL,
  `exchangetype` varchar(100) NULL,
  `giftvoucher` text NULL,
  `hotel_code` varchar(100) NULL,
  `memberid` bigint NULL,
  `money` int NULL,
  `operator` varchar(100) NULL,
  `usepoint` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_promotion_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `cardnumber` text NULL,
  `hotel_code` varchar(100) NULL,
  `memberid` int NULL,
  `newcardtype` varchar(100) NULL,
  `oldcardtype` varchar(100) NULL,
  `operator` varchar(100) NULL,
  `promotiontime` datetime NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_activities` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `activities_name` varchar(100) NULL,
  `activity_type` int NULL,
  `begin_time` datetime NULL,
  `card_typeid` bigint NULL,
  `end_time` datetime NULL,
  `flag` int NULL,
  `hotel_code` varchar(100) NULL,
  `last_mod_time` datetime NULL,
  `operator` varchar(100) NULL,
  `query_date` datetime NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_store_value_mode` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `activitiesid` bigint NULL,
  `present_mode` int NULL,
  `ratio` double NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_amount_present_rule` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(100) NULL,
  `point` text NULL,
  `present_amount` int NULL,
  `present_begin` int NULL,
  `store_value_mode_id` bigint NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_point_exchange_rule` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `activities_id` bigint NULL,
  `exchange_type` varchar(100) NULL,
  `gift_voucher` text NULL,
  `hotel_code` varchar(100) NULL,
  `need_point` int NULL,
  `voucher_money` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_relation_member_standard` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `customer_code` varchar(100) NULL,
  `customer_type` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `standard_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_m_change_card_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `change_time` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `memberid` int NULL,
  `new_card_no` varchar(100) NULL,
  `old_card_no` varchar(100) NULL,
  `operator` varchar(100) NULL,
  `remark` text NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;
