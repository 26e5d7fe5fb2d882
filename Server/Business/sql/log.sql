CREATE TABLE IF NOT EXISTS `t_h_log` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `session_id` varchar(64) DEFAULT NULL,
  `user_id` varchar(64) DEFAULT NULL,
  `user_name` varchar(100) DEFAULT NULL,
  `request_ip` varchar(64) DEFAULT NULL,
  `request_url` varchar(500) DEFAULT NULL,
  `create_time` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
