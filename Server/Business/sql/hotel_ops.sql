CREATE TABLE IF NOT EXISTS `t_h_sys_config` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `code` varchar(255),
  `hotel_code` varchar(255),
  `is_link` int,
  `is_visible` varchar(255),
  `name` varchar(255),
  `remark` varchar(2000),
  `value` varchar(2000),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `t_h_change_order` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `checkintime` datetime,
  `checkmoney` decimal(18,2),
  `checkname` varchar(255),
  `classno` varchar(255),
  `consumemoney` decimal(18,2),
  `createtime` datetime,
  `creater` varchar(255),
  `customname` varchar(255),
  `duecheckouttime` datetime,
  `hotelcode` varchar(255),
  `orderno` varchar(255),
  `price` decimal(18,2),
  `roomchargemoney` decimal(18,2),
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
