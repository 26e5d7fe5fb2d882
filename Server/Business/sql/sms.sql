-- Tables of the business classes for SMS queue, templates, fields, registration; columns follow the models' fields.

CREATE TABLE IF NOT EXISTS `t_s_queue` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `content` text NULL,
  `createtime` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `status` int NULL,
  `tel` varchar(100) NULL,
  `templateid` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_s_templet` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `contentid` int NULL,
  `hotel_code` varchar(100) NULL,
  `is_send` int NULL,
  `sendtime` int NULL,
  `tel` varchar(100) NULL,
  `templet_code` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_s_templetcontent` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `content` text NULL,
  `hotel_code` varchar(100) NULL,
  `templetid` bigint NULL,
  `templetname` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_s_field` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `fieldchinaname` varchar(100) NULL,
  `field_name` varchar(100) NULL,
  `templetid` int NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_s_register_info` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `account` text NULL,
  `hotel_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;
