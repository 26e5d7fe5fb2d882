-- Tables of the business classes for depot (warehouse); columns follow the models' fields.

CREATE TABLE IF NOT EXISTS `t_w_goods` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `barcode` varchar(100) NULL,
  `cate_code` varchar(100) NULL,
  `goods_code` varchar(100) NULL,
  `goods_title` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `mini_in_price` decimal(18,4) NULL,
  `mini_price` decimal(18,4) NULL,
  `mini_sale` int NULL,
  `remark` text NULL,
  `sale` int NULL,
  `sale_byzero` int NULL,
  `sale_size` text NULL,
  `spell` varchar(100) NULL,
  `stop` int NULL,
  `unit_code` varchar(100) NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_store` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `goods_code` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `mini_sale` int NULL,
  `sale_by_zero` int NULL,
  `store_num` double NULL,
  `total_amount` decimal(18,4) NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_warehouse` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(100) NULL,
  `stop` int NULL,
  `temp` int NULL,
  `warehouse_code` varchar(100) NULL,
  `warehouse_title` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_unit_account` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `bank_code` varchar(100) NULL,
  `business_type` varchar(100) NULL,
  `code` varchar(100) NULL,
  `creater` varchar(100) NULL,
  `create_time` datetime NULL,
  `hotel_code` varchar(100) NULL,
  `price` decimal(18,4) NULL,
  `supplier_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_in` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `in_code` varchar(100) NULL,
  `in_money` decimal(18,4) NULL,
  `in_time` datetime NULL,
  `in_type` varchar(100) NULL,
  `operator` varchar(100) NULL,
  `rebate` decimal(18,2) NULL,
  `remark` text NULL,
  `supplier_code` varchar(100) NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_in_detail` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `goods_code` varchar(100) NULL,
  `goods_num` double NULL,
  `hotel_code` varchar(100) NULL,
  `in_code` varchar(100) NULL,
  `in_price` decimal(18,4) NULL,
  `out_num` double NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_out` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(100) NULL,
  `dept_code` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `ischanged` text NULL,
  `isdeleted` text NULL,
  `operator` varchar(100) NULL,
  `out_code` varchar(100) NULL,
  `out_price` decimal(18,4) NULL,
  `out_time` datetime NULL,
  `out_type` varchar(100) NULL,
  `out_warehouse_code` varchar(100) NULL,
  `rebate` decimal(18,2) NULL,
  `remark` text NULL,
  `supplier_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_out_detail` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `goods_code` varchar(100) NULL,
  `goods_num` decimal(18,4) NULL,
  `hotel_code` varchar(100) NULL,
  `ischanged` text NULL,
  `out_code` varchar(100) NULL,
  `out_money` decimal(18,4) NULL,
  `out_num` double NULL,
  `out_price` decimal(18,4) NULL,
  `related_detail_no` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_sale` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `cost` decimal(18,4) NULL,
  `goods_code` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `num` double NULL,
  `price` decimal(18,4) NULL,
  `remark` text NULL,
  `sale_time` datetime NULL,
  `seller` text NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_supplier` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `address` text NULL,
  `fax` text NULL,
  `hotel_code` varchar(100) NULL,
  `linkman` text NULL,
  `remark` text NULL,
  `stop` int NULL,
  `supplier_code` varchar(100) NULL,
  `supplier_title` varchar(100) NULL,
  `tel` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_supplier_schedule` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `create_time` datetime NULL DEFAULT CURRENT_TIMESTAMP,
  `hotel_code` varchar(100) NULL,
  `initial_amount` decimal(18,4) NULL,
  `initial_balance` decimal(18,4) NULL,
  `initial_id` text NULL,
  `payment_amount` decimal(18,4) NULL,
  `purchase_amount` decimal(18,4) NULL,
  `return_amount` decimal(18,4) NULL,
  `supplier_code` varchar(100) NULL,
  `supplier_refund` decimal(18,4) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_store_allot` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `creater` varchar(100) NULL,
  `hotel_code` varchar(100) NULL,
  `in_ware_code` varchar(100) NULL,
  `out_ware_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_allot_detail` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `goods_code` varchar(100) NULL,
  `goods_num` double NULL,
  `hotel_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_loss_overflow` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `hotel_code` varchar(100) NULL,
  `voucher_type` int NULL,
  `warehouse_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_loss_overflow_detail` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `goods_code` varchar(100) NULL,
  `num` double NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_unit` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `unit_code` varchar(100) NULL,
  `unit_title` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

CREATE TABLE IF NOT EXISTS `t_w_goods_category` (
  `id` bigint NOT NULL AUTO_INCREMENT,
  `cate_code` varchar(100) NULL,
  `cate_title` varchar(100) NULL,
  `first_letter` text NULL,
  `hotel_code` varchar(100) NULL,
  `ischanged` tinyint(1) NULL,
  `isdeleted` tinyint(1) NULL,
  `parent_cate_code` varchar(100) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 ROW_FORMAT=DYNAMIC;

ALTER TABLE `t_w_goods_out` ADD COLUMN IF NOT EXISTS `related_no` bigint NULL, ADD COLUMN IF NOT EXISTS `module_code` int NULL, ADD COLUMN IF NOT EXISTS `state` int NULL;
