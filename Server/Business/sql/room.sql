-- Tables of the business classes for rooms, room types, hourly and special prices, repairs, buildings, anomalies, room-state log, locks; columns follow the models' fields.

CREATE TABLE IF NOT EXISTS `t_r_room` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `building` text NULL,
  `card_num` text NULL,
  `creater` varchar(100) NULL,
  `create_time` datetime NULL,
  `door_lock_build` text NULL,
  `door_lock_floor` text NULL,
  `door_lock_num` text NULL,
  `floor` text NULL,
  `guest_num` text NULL,
  `hotel_code` varchar(100) NULL,
  `int_code` varchar(100) NULL,
  `interface_code` varchar(100) NULL,
  `ischanged` text NULL,
  `isdeleted` text NULL,
  `last_time` datetime NULL,
  `lock_info` text NULL,
  `lock_parameterf` text NULL,
  `lock_parametero` text NULL,
  `lock_parameters` text NULL,
  `lock_parametert` text NULL,
  `lock_parameterv` text NULL,
  `lock_room` int NULL,
  `lock_room_sequential_no` varchar(100) NULL,
  `lock_room_seria_no` varchar(100) NULL,
  `lock_type` int NULL,
  `order_no` varchar(100) NULL,
  `outside_line` text NULL,
  `publish` int NULL,
  `quiet` int NULL,
  `remark` text NULL,
  `reverse_open` text NULL,
  `road` int NULL,
  `room_code` varchar(100) NULL,
  `room_no` varchar(100) NULL,
  `room_service_state_code` varchar(100) NULL,
  `room_state_code` varchar(100) NULL,
  `room_state_incode` varchar(100) NULL,
  `room_type_code` varchar(100) NULL,
  `smokeless` int NULL,
  `tel_ext` text NULL,
  `toward` text NULL,
  `window` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_room_type` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `agreement_price` decimal(18,4) NULL,
  `check_in_num` text NULL,
  `first_deposit` decimal(18,4) NULL,
  `hotel_code` varchar(100) NULL,
  `hotel_name` varchar(100) NULL,
  `hours_price` decimal(18,4) NULL,
  `individual_price` decimal(18,4) NULL,
  `information` text NULL,
  `market_price` text NULL,
  `mediation_price` decimal(18,4) NULL,
  `members_price` decimal(18,4) NULL,
  `next_deposit` text NULL,
  `over_reserve_num` text NULL,
  `remark` text NULL,
  `reservation` text NULL,
  `room_type_code` varchar(100) NULL,
  `room_type_title` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_hour_room` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `breakfast_num` int NULL,
  `end_time` datetime NULL,
  `full_price_time` int NULL,
  `half_price_time` int NULL,
  `hotel_code` varchar(100) NULL,
  `is_top_flag` int NULL,
  `limit_logo` text NULL,
  `more_than` int NULL,
  `more_than_normal` int NULL,
  `start_time` datetime NULL,
  `time_length` float NULL,
  `z_code` varchar(100) NULL,
  `z_name` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_hour_room_price` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `add_top_money` decimal(18,4) NULL,
  `add_unit_time_price` decimal(18,4) NULL,
  `deposit` decimal(18,4) NULL,
  `hotel_code` varchar(100) NULL,
  `last_mod_time` datetime NULL,
  `price` decimal(18,4) NULL,
  `remark` text NULL,
  `room_code` varchar(100) NULL,
  `start_price` decimal(18,4) NULL,
  `z_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_special_room` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `breakfast_num` text NULL,
  `charge_way` text NULL,
  `end_time` datetime NULL,
  `full_price_time` int NULL,
  `half_price_time` int NULL,
  `hotel_code` varchar(100) NULL,
  `is_top_flag` int NULL,
  `limit_logo` text NULL,
  `ore_than_in` int NULL,
  `ore_than_price` double NULL,
  `out_time` datetime NULL,
  `plan_code` varchar(100) NULL,
  `planname` varchar(100) NULL,
  `start_time` datetime NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_special_room_price` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `add_top_money` decimal(18,4) NULL,
  `add_unit_time_price` decimal(18,4) NULL,
  `deposit` decimal(18,4) NULL,
  `full_price` decimal(18,4) NULL,
  `hotel_code` varchar(100) NULL,
  `last_mod_time` datetime NULL,
  `plan_code` varchar(100) NULL,
  `remark` text NULL,
  `room_code` varchar(100) NULL,
  `start_price` decimal(18,4) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_repair_plan` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `end_op` text NULL,
  `end_time` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `is_set_dirty` int NULL,
  `not_state` int NULL,
  `remark` text NULL,
  `repair_result` text NULL,
  `room_code` varchar(100) NULL,
  `room_no` varchar(100) NULL,
  `start_time` datetime NULL,
  `state` int NULL,
  `type` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_building` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `code` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `parent_code` varchar(100) NULL,
  `title` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_anomaly` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `anomalytypecode` varchar(100) NULL,
  `createtime` datetime NULL,
  `employee` text NULL,
  `hotel_code` varchar(100) NULL,
  `newprice` text NULL,
  `newpriceplan` text NULL,
  `newroom` text NULL,
  `oldprice` text NULL,
  `oldpriceplan` text NULL,
  `oldroom` text NULL,
  `remark` text NULL,
  `roomcode` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_room_state_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `change_time` datetime NULL,
  `change_time_begin` datetime NULL,
  `change_time_end` datetime NULL,
  `clean_person` text NULL,
  `creater` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `is_continue_live` text NULL,
  `new_state` varchar(100) NULL,
  `old_state` varchar(100) NULL,
  `room_num` text NULL,
  `room_type` varchar(100) NULL,
  `top_count` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_lock_record` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `card_data` text NULL,
  `card_info` text NULL,
  `end_time` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `operator` varchar(100) NULL,
  `order_no` varchar(100) NULL,
  `room_code` varchar(100) NULL,
  `room_no` varchar(100) NULL,
  `start_time` datetime NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_r_global_lock_para` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(100) NULL,
  `interface_code` varchar(100) NULL,
  `lock_card_no` varchar(100) NULL,
  `lock_max_sequential_no` varchar(100) NULL,
  `lock_max_serial_no` varchar(100) NULL,
  `lock_sequential_no` varchar(100) NULL,
  `lock_serial_no` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

ALTER TABLE `t_r_room` ADD COLUMN IF NOT EXISTS `sale_state` varchar(10) NULL DEFAULT '0';
