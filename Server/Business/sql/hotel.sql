-- Tables of the hotel, users, rights and settings business classes (Server/Business/Hotel).

CREATE TABLE IF NOT EXISTS `t_h_hotel` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `address` varchar(2000),
  `barcode_logo` longblob,
  `client_num` int,
  `create_time` datetime,
  `fax` varchar(255),
  `hotel_code` varchar(255),
  `hotel_logo` longblob,
  `link_code` varchar(255),
  `linkman` varchar(255),
  `name` varchar(255),
  `qlyhotelcode` varchar(255),
  `regcode` varchar(255),
  `remark` varchar(2000),
  `reserve_tel` varchar(255),
  `service_date` datetime,
  `sms_sign` varchar(255),
  `tel` varchar(255),
  `use_date` datetime,
  `version` varchar(255),
  `version_type` varchar(255),
  `web_addr` varchar(255),
  `zhhotelcode` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_user` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `allow_manual_price` smallint,
  `birthday` varchar(255),
  `create_time` datetime,
  `dept_code` varchar(255),
  `discount_lower_limit` double,
  `empl_no` varchar(255),
  `fingerprint` varchar(255),
  `forbidden` int,
  `hotel_code` varchar(255),
  `ip` varchar(255),
  `islink` int,
  `link_code` varchar(255),
  `logintime` varchar(255),
  `mobile` varchar(255),
  `name` varchar(255),
  `password` varchar(255),
  `position_id` varchar(255),
  `qly_hotel_code` varchar(255),
  `qq` varchar(255),
  `remark` varchar(2000),
  `result` varchar(255),
  `salesman` int,
  `sessioninvalidtime` bigint,
  `sex` smallint,
  `user_id` varchar(255),
  `weixin` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_role` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(255),
  `hotel_code` varchar(255),
  `is_link_role` int,
  `role_code` varchar(255),
  `role_name` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_role_perm` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  `perm_code` varchar(255),
  `role_code` varchar(255),
  `user_id` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_user_role` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(255),
  `hotel_code` varchar(255),
  `is_link_role` smallint,
  `role_code` varchar(255),
  `user_id` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_user_hotel` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  `isdefault` int,
  `user_id` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_permission` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  `parent_code` varchar(255),
  `perm_code` varchar(255),
  `perm_name` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_link` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `group_addr` varchar(255),
  `group_introduce` varchar(255),
  `group_reserve_tel` varchar(255),
  `group_tel` varchar(255),
  `hotel_num` int,
  `islink` int,
  `link_code` varchar(255),
  `link_name` varchar(255),
  `registercode` varchar(255),
  `remark` varchar(2000),
  `server_due_time` datetime,
  `sina_weibo` varchar(255),
  `station_num` int,
  `tc_weibo` varchar(255),
  `use_due_time` datetime,
  `version` varchar(255),
  `version_type` varchar(255),
  `web_addr` varchar(255),
  `weixin` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_dept` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `dept_code` varchar(255),
  `dept_name` varchar(255),
  `hotel_code` varchar(255),
  `is_group_dept` int,
  `parent_id` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_empl` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(255),
  `empl_code` varchar(255),
  `empl_name` varchar(255),
  `hotel_code` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_bank_account` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `account_name` varchar(255),
  `account_no` varchar(255),
  `bank` varchar(255),
  `bank_code` varchar(255),
  `creater` varchar(255),
  `hotel_code` varchar(255),
  `is_cash_account` int,
  `remark` varchar(2000),
  `state` int,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_sys_constant` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `can_mod` int,
  `code` varchar(255),
  `control_type` varchar(255),
  `first_value` varchar(2000),
  `hotel_code` varchar(255),
  `islink` int,
  `name` varchar(255),
  `parent_tab` int,
  `remark` varchar(2000),
  `second_value` varchar(2000),
  `sort` int,
  `type` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_settlement` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `code` varchar(255),
  `hotel_code` varchar(255),
  `ischarge` varchar(255),
  `isjf` varchar(255),
  `isrefund` varchar(255),
  `name` varchar(255),
  `parent_code` varchar(255),
  `system_default` varchar(255),
  `type` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_standard` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `charge_way` varchar(255),
  `creater` varchar(255),
  `day_full_time` int,
  `day_half_time` int,
  `first_confirm_full_length` int,
  `first_confirm_full_mode` varchar(255),
  `first_confirm_full_time` datetime,
  `full_length` int,
  `full_model` varchar(255),
  `full_time` datetime,
  `hotel_code` varchar(255),
  `is_top_flag` int,
  `out_room_model` varchar(255),
  `out_time` datetime,
  `remark` varchar(2000),
  `second_confirm_full_length` int,
  `second_confirm_full_mode` varchar(255),
  `second_confirm_full_time` datetime,
  `standard_code` varchar(255),
  `standard_name` varchar(255),
  `start_time` int,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_message` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  `msg_body` varchar(255),
  `msg_option` varchar(255),
  `msg_state` int,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_invoice_records` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `consume_amount` decimal(18,2),
  `guest_name` varchar(255),
  `hotel_code` varchar(255),
  `invoice_amount` decimal(18,2),
  `invoice_datetime` datetime,
  `invoice_no` varchar(255),
  `invoice_operator` varchar(255),
  `invoice_remark` varchar(2000),
  `invoice_tax` decimal(18,2),
  `invoice_type` varchar(255),
  `order_no` varchar(255),
  `rela_code` varchar(255),
  `room_no` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_bill_no_maintenance` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_bill_related` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `billno` varchar(255),
  `hotel_code` varchar(255),
  `relatedcode` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_print_history` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `billno` varchar(255),
  `billtype` varchar(255),
  `hotel_code` varchar(255),
  `print_time` datetime,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_update_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `can_update` int,
  `c_version_no` varchar(255),
  `down_time` datetime,
  `file_name` varchar(255),
  `s_version_no` varchar(255),
  `update_mode` smallint,
  `ver_sion_des_crip` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_xml_updown` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `flag` int,
  `flags` varchar(255),
  `hotelcode` varchar(255),
  `num` int,
  `qly_hotelcode` varchar(255),
  `s_xml` longtext,
  `yt` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_blob` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `big_blob` longblob,
  `create_time` datetime,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_obj_blob` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `attr` varchar(255),
  `blob_id` bigint,
  `object_id` bigint,
  `table_name` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_phone` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_guestcontrol` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `police_guest` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `archives_no` varchar(255),
  `expandpamram2` varchar(255),
  `gasthauscode` varchar(255),
  `guestid` varchar(255),
  `order_no` varchar(255),
  `police_no` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_sys_hz` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotelcode` varchar(255),
  `hotelcodetype` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_business_remark` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `busi_code` varchar(255),
  `busi_type` varchar(255),
  `content` varchar(2000),
  `hotel_code` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_event_main` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(255),
  `create_time` datetime,
  `end_date` datetime,
  `event_code` varchar(255),
  `event_name` varchar(255),
  `event_type` varchar(255),
  `hotel_code` varchar(255),
  `is_enable` int,
  `last_mod_person` varchar(255),
  `last_mod_time` datetime,
  `start_date` datetime,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_event_target` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `event_code` varchar(255),
  `hotel_code` varchar(255),
  `target_code` varchar(255),
  `target_type` int,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_event_room_price` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `event_code` varchar(255),
  `event_pattern` int,
  `hotel_code` varchar(255),
  `room_type_code` varchar(255),
  `value` decimal(18,2),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_event_point_exch_room` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `event_rule_code` varchar(255),
  `event_code` varchar(255),
  `hotel_code` varchar(255),
  `room_type_code` varchar(255),
  `need_points` int,
  `valid_days` int,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_event_point_exch_room_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `acc_no` varchar(255),
  `check_in_type` smallint,
  `day_num` smallint,
  `event_code` varchar(255),
  `event_name` varchar(255),
  `exch_room_num` smallint,
  `exch_time` datetime,
  `hotel_code` varchar(255),
  `hotel_name` varchar(255),
  `in_time` datetime,
  `operator` varchar(255),
  `room_price` varchar(255),
  `room_type_code` varchar(255),
  `room_type_title` varchar(255),
  `use_points` int,
  `vip_name` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_serial` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(255),
  `serial_code` varchar(255),
  `serial_factor` bigint,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_yserver_clicent` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_credit_settle_record` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `check_out` datetime,
  `flag` int,
  `hotel_code` varchar(255),
  `order_no` varchar(255),
  `other_fee` decimal(18,2),
  `other_fee_detail` varchar(2000),
  `room_no` varchar(255),
  `tid` bigint,
  `total_room_fee` decimal(18,2),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_e` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `code_code` varchar(255),
  `code_simple_desc` varchar(2000),
  `field_code` varchar(255),
  `table_code` varchar(255),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
