-- What a new installation needs to start and log in. The hotel is created at install time
-- (create_time = now), so the installation runs in its trial; no registration code is set.
-- Login: admin / admin (every right).

INSERT INTO `t_h_link` (`link_code`, `link_name`, `islink`) VALUES
  ('L0001', 'Hotel', 0);

INSERT INTO `t_h_hotel` (`hotel_code`, `name`, `tel`, `address`, `link_code`, `create_time`, `qlyhotelcode`) VALUES
  ('H0001', 'Hotel', '00000000', '', 'L0001', NOW(), 'Q0001');

INSERT INTO `t_h_user` (`user_id`, `name`, `password`, `forbidden`, `hotel_code`, `link_code`, `sex`, `salesman`, `allow_manual_price`, `discount_lower_limit`, `islink`) VALUES
  ('admin', '管理员', 'admin', 0, 'H0001', 'L0001', 1, 1, 1, 0, 0);

INSERT INTO `t_h_user_hotel` (`user_id`, `hotel_code`) VALUES
  ('admin', 'H0001');

INSERT INTO `t_h_role` (`role_code`, `role_name`, `hotel_code`, `is_link_role`) VALUES
  ('HJS0001', '系统管理员', 'H0001', 0);

INSERT INTO `t_h_user_role` (`user_id`, `role_code`, `hotel_code`, `is_link_role`, `creater`) VALUES
  ('admin', 'HJS0001', 'H0001', 0, 'admin');

INSERT INTO `t_h_permission` (`perm_code`, `perm_name`, `parent_code`) VALUES
  ('TSQX0001', 'TSQX0001', '0'),
  ('TSQX0002', 'TSQX0002', '0'),
  ('TSQX0003', 'TSQX0003', '0'),
  ('TSQX0004', 'TSQX0004', '0'),
  ('TSQX0005', 'TSQX0005', '0'),
  ('TSQX0006', '入住', '0'),
  ('TSQX0007', '续住', '0'),
  ('TSQX0008', '换房', '0'),
  ('TSQX0009', '离店结账', '0'),
  ('TSQX0010', 'TSQX0010', '0'),
  ('TSQX0011', '改房态', '0'),
  ('TSQX0012', '设为房管', '0'),
  ('TSQX0013', '调账', '0'),
  ('TSQX0014', 'TSQX0014', '0'),
  ('TSQX0015', 'TSQX0015', '0'),
  ('TSQX0016', 'TSQX0016', '0'),
  ('TSQX0017', 'TSQX0017', '0'),
  ('TSQX0018', 'TSQX0018', '0'),
  ('TSQX0019', 'TSQX0019', '0'),
  ('TSQX0020', 'TSQX0020', '0'),
  ('TSQX0021', '零房费退房', '0'),
  ('TSQX0022', 'TSQX0022', '0'),
  ('TSQX0023', '手工修改房费', '0'),
  ('TSQX0024', 'TSQX0024', '0'),
  ('TSQX0025', 'TSQX0025', '0'),
  ('TSQX0026', 'TSQX0026', '0'),
  ('TSQX0027', '退款', '0'),
  ('TSQX0028', '转账', '0'),
  ('TSQX0029', 'TSQX0029', '0'),
  ('TSQX0030', 'TSQX0030', '0'),
  ('TSQX0031', 'TSQX0031', '0'),
  ('TSQX0032', 'TSQX0032', '0'),
  ('TSQX0033', '撤销结账', '0'),
  ('TSQX0034', 'TSQX0034', '0'),
  ('TSQX0035', 'TSQX0035', '0'),
  ('TSQX0036', '无卡退房', '0'),
  ('TSQX0050', '删除发票', '0'),
  ('TSQX0051', 'TSQX0051', '0'),
  ('TSQX0052', 'TSQX0052', '0'),
  ('TSQX0053', 'TSQX0053', '0'),
  ('TSQX0054', 'TSQX0054', '0'),
  ('TSQX0055', '负数金额入账', '0'),
  ('TSQX0056', 'TSQX0056', '0'),
  ('TSQX0057', 'TSQX0057', '0'),
  ('HTPZ0006', '全局参数', '0'),
  ('HTPZ0007', '用户管理', '0'),
  ('HTPZ0009', '集团信息', '0'),
  ('HTPZ0010', '房租价格', '0'),
  ('HTPZ0012', '房型设置', '0'),
  ('HTPZ0015', '积分规则', '0'),
  ('HTPZ0017', '租借物品', '0'),
  ('HTPZ0020', '升级规则', '0'),
  ('HTPZ0025', '加班价格', '0'),
  ('HTPZ0031', '支付方式', '0'),
  ('HTPZ0032', '数据初始化', '0'),
  ('HTPZ0033', '充值赠送规则', '0'),
  ('HTPZ0034', '积分兑换', '0'),
  ('HTPZ0037', '全天房计费', '0'),
  ('HTPZ0038', '特殊房计费', '0'),
  ('HTPZ0039', '钟点房计费', '0'),
  ('HTPZ0041', '中介信息', '0'),
  ('HTPZ0042', '单位信息', '0'),
  ('HTPZ0043', '角色管理', '0'),
  ('HTPZ0045', '积分回放', '0'),
  ('BBQX00cy', '通用报表', '0'),
  ('BBQX00yy', '营业报表', '0'),
  ('BBQX00jb', '交班报表', '0'),
  ('BBQX00yj', '业绩报表', '0'),
  ('BBQX00fl', '封账报表', '0'),
  ('BBQX00kz', '结账、消费报表', '0'),
  ('BBQX00hy', '会员报表', '0'),
  ('BBQX00zj', '中介挂账报表', '0'),
  ('BBQX00dw', '单位挂账报表', '0'),
  ('BBQX00sp', '商品报表', '0'),
  ('BBQX00dd', '订单类报表', '0');

INSERT INTO `t_h_role_perm` (`role_code`, `perm_code`, `hotel_code`)
  SELECT 'HJS0001', `perm_code`, 'H0001' FROM `t_h_permission`;

INSERT INTO `t_h_sys_constant` (`hotel_code`, `code`, `name`, `first_value`, `second_value`, `islink`, `control_type`, `parent_tab`, `can_mod`) VALUES
  ('H0001', 'YSSJ', '营业日开始时间', '06:00', '', 0, '3', 2, 1),
  ('H0001', 'T_HTIME', '营业日报生成时间', '06:00', '', 0, '3', 2, 1),
  ('H0001', 'C-LCRZ', '凌晨入住时间', '06:00', '', 0, '3', 1, 1),
  ('H0001', 'C_ZKZZ', '在住房转脏房时间', '08:00', '', 0, '3', 1, 1),
  ('H0001', 'C_XZRZ', '限制入住', '0', '', 0, '0', 1, 1),
  ('H0001', 'PMS_LOGIN', 'PMS登录', '0', '', 0, '0', 4, 1),
  ('H0001', 'P_DISPLAYFJ', '打印显示房价', '1', '', 0, '0', 4, 1),
  ('H0001', 'P_DISPLAYID', '打印显示证件号', '1', '', 0, '0', 4, 1),
  ('H0001', 'PCTDY', '批量冲调生成账单', '0', '', 0, '0', 2, 1),
  ('H0001', 'PRINTKNOW', '宾客须知', '', '', 0, '2', 4, 1),
  ('H0001', 'P-ZCJ', '打印早餐券', '1', '早餐券', 0, '6', 4, 1),
  ('H0001', 'P-SK', '收款后打印', '1', '', 0, '0', 4, 1),
  ('H0001', 'P-TK', '退款后打印', '1', '', 0, '0', 4, 1),
  ('H0001', 'C_MS', '交班显示模式', '3', '', 0, '0', 2, 1),
  ('H0001', 'C_QFK', '欠费卡是否启用', '0', '', 0, '0', 1, 1),
  ('H0001', 'ZFRZTS', '脏房是否允许入住', '1', '', 0, '0', 1, 1),
  ('H0001', 'YDZDQX', '客房预订自动取消', '0', '', 0, '0', 1, 1),
  ('H0001', 'HYEXACTCX', '会员精确查询', '0', '', 0, '0', 5, 1),
  ('H0001', 'SoftOpening', '不打印试营业水印', '1', '', 0, '0', 4, 1),
  ('H0001', 'PRINTYL', '打印预览', '1', '', 0, '0', 4, 1),
  ('H0001', 'JBMS', '交班模式', '0', '', 0, '0', 2, 1);

INSERT INTO `t_h_serial` (`hotel_code`, `serial_code`, `serial_factor`) VALUES
  ('H0001', 'YDPCH', 19000101001);

INSERT INTO `t_h_shift` (`no`, `hotelcode`, `whether`, `creator`, `starttime`, `y_onshift_cash`, `y_onshift_bank`, `s_onshift_cash`, `s_onshift_bank`) VALUES
  ('BC000000000001', 'H0001', 0, 'admin', NOW(), 0, 0, 0, 0);

INSERT INTO `t_h_standard` (`hotel_code`, `standard_code`, `standard_name`, `charge_way`, `day_half_time`, `day_full_time`, `full_model`, `out_room_model`, `full_length`, `start_time`, `is_top_flag`, `out_time`, `creater`) VALUES
  ('H0001', 'HSTAND150117000001', '散客入住', '2', 15, 30, '2', '2', 60, 15, 0, '2015-06-10 14:01:00', 'admin');

INSERT INTO `t_h_settlement` (`hotel_code`, `code`, `name`, `parent_code`, `system_default`) VALUES
  ('H0001', 'YW', '业务', NULL, '1'),
  ('H0001', 'YW-SR', '收入', 'YW', '1'),
  ('H0001', 'YW-SR-FF', '房费', 'YW-SR', '1'),
  ('H0001', 'YW-SR-FF-QRZ', '全日租', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-BRZ', '半日租', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-ZD', '钟点房', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-FFZK', '房费折扣', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-JCF', '加床费', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-NOSHOW', 'NoShow房费', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-FF-FFZT', '房费转团', 'YW-SR-FF', '1'),
  ('H0001', 'YW-SR-XF', '消费', 'YW-SR', '1'),
  ('H0001', 'YW-SR-XF-CY', '餐饮', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-DH', '电话费', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-HY', '会议租金', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-KFB', '客房吧', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-KL', '客用洗衣', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-PC', '赔偿', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-XF-QT', '其他消费', 'YW-SR-XF', '1'),
  ('H0001', 'YW-SR-SP', '商品', 'YW-SR', '1'),
  ('H0001', 'YW-SR-YJ', '佣金', 'YW-SR', '1'),
  ('H0001', 'YW-JS', '结算', 'YW', '1'),
  ('H0001', 'YW-JS-DJ', '订金', 'YW-JS', '1'),
  ('H0001', 'YW-JS-DJ-XJ', '现金订金', 'YW-JS-DJ', '1'),
  ('H0001', 'YW-JS-DJ-YHK', '银行卡订金', 'YW-JS-DJ', '1'),
  ('H0001', 'YW-JS-DJ-YSQ', '预授权订金', 'YW-JS-DJ', '1'),
  ('H0001', 'YW-JS-DJ-AliPay', '支付宝订金', 'YW-JS-DJ', '1'),
  ('H0001', 'YW-JS-DJ-WXinPay', '微信订金', 'YW-JS-DJ', '1'),
  ('H0001', 'YW-JS-YJ', '押金', 'YW-JS', '1'),
  ('H0001', 'YW-JS-YJ-XJ', '现金押金', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-YJ-YHK', '银行卡押金', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-YJ-YSQ', '预授权押金', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-YJ-AliPay', '支付宝押金', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-YJ-WXinPay', '微信押金', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-YJ-HYDB', '会员担保', 'YW-JS-YJ', '1'),
  ('H0001', 'YW-JS-SK', '收款', 'YW-JS', '1'),
  ('H0001', 'YW-JS-SK-XJ', '现金收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-YHK', '银行卡收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-HYK', '会员卡收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-AliPay', '支付宝收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-WXinPay', '微信收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-JFZF', '积分支付', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-AliCreditIn', '信用住收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-SK-CripIn', '携程收款', 'YW-JS-SK', '1'),
  ('H0001', 'YW-JS-TK', '退款', 'YW-JS', '1'),
  ('H0001', 'YW-JS-TK-XJ', '现金退款', 'YW-JS-TK', '1'),
  ('H0001', 'YW-JS-TK-YHK', '银行卡退款', 'YW-JS-TK', '1'),
  ('H0001', 'YW-JS-TK-AliPay', '支付宝退款', 'YW-JS-TK', '1'),
  ('H0001', 'YW-JS-TK-WeChatPay', '微信退款', 'YW-JS-TK', '1'),
  ('H0001', 'YW-JS-TK-WXinPay', '微信退款', 'YW-JS-TK', '1'),
  ('H0001', 'YW-JS-GZ', '挂账', 'YW-JS', '1'),
  ('H0001', 'YW-JS-GZ-DW', '转单位账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-ZJ', '转中介账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-GRC', '转出客人账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-GRR', '转入客人账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-GFC', '转出团队账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-GFR', '转入团队账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-GZ-THIRD', '转第三方账', 'YW-JS-GZ', '1'),
  ('H0001', 'YW-JS-MD', '免单', 'YW-JS', '1'),
  ('H0001', 'YW-JS-ZP', '支票', 'YW-JS', '1'),
  ('H0001', 'YW-JS-DJJ', '代金券', 'YW-JS', '1'),
  ('H0001', 'YW-JS-ZDY', '自定义', 'YW-JS', '1'),
  ('H0001', 'YW-JS-JFZF', '积分支付', 'YW-JS', '1'),
  ('H0001', 'YW-JS-SR-FF', '房费结算', 'YW-JS', '1'),
  ('H0001', 'YW-CZ', '会员充值', 'YW', '1'),
  ('H0001', 'YW-CZ-SR', '充值收入', 'YW-CZ', '1'),
  ('H0001', 'YW-CZ-SR-XJ', '现金充值', 'YW-CZ-SR', '1'),
  ('H0001', 'YW-CZ-SR-YHK', '银行卡充值', 'YW-CZ-SR', '1'),
  ('H0001', 'YW-CZ-SR-Ali', '支付宝充值', 'YW-CZ-SR', '1'),
  ('H0001', 'YW-CZ-SR-WXin', '微信充值', 'YW-CZ-SR', '1'),
  ('H0001', 'YW-CZ-SR-ZS', '充值赠送', 'YW-CZ-SR', '1'),
  ('H0001', 'YW-CZ-ZS', '赠送', 'YW-CZ', '1'),
  ('H0001', 'YW-DWJS', '单位结算', 'YW', '1'),
  ('H0001', 'YW-DWJS-FY', '单位挂账费用', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-HYK', '会员卡结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-MD', '免单结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-SK-XJ', '现金结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-SK-YHK', '银行卡结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-SK-AliPay', '支付宝结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-SK-WeChatPay', '微信结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-TK-XJ', '现金退款', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-TK-YHK', '银行卡退款', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-TK-AliPay', '支付宝退款', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-TK-WeChatPay', '微信退款', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-YSK', '预收款结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-ZFYJ', '支付押金', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWJS-ZP', '支票结算', 'YW-DWJS', '1'),
  ('H0001', 'YW-DWYSK', '单位预收款', 'YW', '1'),
  ('H0001', 'YW-DWYSK-XJ', '现金预收', 'YW-DWYSK', '1'),
  ('H0001', 'YW-DWYSK-YHK', '银行卡预收', 'YW-DWYSK', '1'),
  ('H0001', 'YW-DWYSK-ZP', '支票预收', 'YW-DWYSK', '1'),
  ('H0001', 'YW-DWYSK-AliPay', '支付宝预收', 'YW-DWYSK', '1'),
  ('H0001', 'YW-DWYSK-WXinPay', '微信预收', 'YW-DWYSK', '1'),
  ('H0001', 'ZFFS', '支付方式', NULL, '1'),
  ('H0001', 'ZFFS-XJ', '现金', 'ZFFS', '1'),
  ('H0001', 'ZFFS-YHK', '银行卡', 'ZFFS', '1'),
  ('H0001', 'ZFFS-HYK', '会员卡', 'ZFFS', '1'),
  ('H0001', 'ZFFS-YSQ', '预授权', 'ZFFS', '1'),
  ('H0001', 'ZFFS-AliPay', '支付宝', 'ZFFS', '1'),
  ('H0001', 'ZFFS-WXinPay', '微信', 'ZFFS', '1'),
  ('H0001', 'ZFFS-DJQ', '代金券', 'ZFFS', '1'),
  ('H0001', 'ZFFS-QT', '其他', 'ZFFS', '1'),
  ('H0001', 'ZFFS-AliCreditIn', '信用住', 'ZFFS', '1'),
  ('H0001', 'ZFFS-CripIn', '携程', 'ZFFS', '1');

-- Code lists read by type: certificate types (second_value is the index the check-in screen keeps in
-- the guest's cert_type), intermediary types (MEDI-ALL is the "all types" entry) and the room-state
-- colours of the room board (all, vacant, occupied, repair, in this order), and the room board's deposit
-- warning amount QJ-CY (type '0': an in-house room whose balance is below it is to be asked for more deposit).
INSERT INTO `t_h_sys_constant` (`hotel_code`, `code`, `name`, `first_value`, `second_value`, `islink`, `control_type`, `parent_tab`, `can_mod`, `type`, `sort`) VALUES
  ('H0001', 'ZJ-0', '身份证', '', '0', 0, NULL, 0, 0, 'ZJ', 0),
  ('H0001', 'ZJ-1', '护照', '', '1', 0, NULL, 0, 0, 'ZJ', 1),
  ('H0001', 'ZJ-2', '驾照', '', '2', 0, NULL, 0, 0, 'ZJ', 2),
  ('H0001', 'ZJ-3', '台胞证', '', '3', 0, NULL, 0, 0, 'ZJ', 3),
  ('H0001', 'ZJ-4', '港澳通行证', '', '4', 0, NULL, 0, 0, 'ZJ', 4),
  ('H0001', 'ZJ-5', '公安证件', '', '5', 0, NULL, 0, 0, 'ZJ', 5),
  ('H0001', 'MEDI-ALL', '全部', '', '', 0, NULL, 0, 0, 'MEDI', 0),
  ('H0001', 'MEDI-LXS', '旅行社', '', '', 0, NULL, 0, 0, 'MEDI', 1),
  ('H0001', 'MEDI-WL', '网络中介', '', '', 0, NULL, 0, 0, 'MEDI', 2),
  ('H0001', 'FT-ALL', '全部', '#FF9E9E9E', 'ALL', 0, '4', 3, 1, '2', 0),
  ('H0001', 'FT-VC', '空房', '#FF4CAF50', 'VC', 0, '4', 3, 1, '2', 1),
  ('H0001', 'FT-OC', '住人', '#FF2196F3', 'OC', 0, '4', 3, 1, '2', 2),
  ('H0001', 'FT-OO', '维修', '#FFF44336', 'OO', 0, '4', 3, 1, '2', 3),
  ('H0001', 'QJ-CY', '催押金额', '0', '', 0, '2', 2, 1, '0', 0);

-- The walk-in member type (system_default '0') with the walk-in check-in standard.
INSERT INTO `t_u_member_type` (`hotel_code`, `type_code`, `type_name`, `system_default`, `checkin_standard`) VALUES
  ('H0001', 'UHYLX150114000001', '散客', '0', 'HSTAND150117000001');

-- Team payment plans ("001" room fee, "002" room fee and goods, paid by the team) and their items.
INSERT INTO `t_u_male_model` (`hotelcode`, `code`, `name`) VALUES
  ('H0001', '001', '房费公付'),
  ('H0001', '002', '房费及商品公付');

INSERT INTO `t_u_project_rela` (`hotelcode`, `model_code`, `project_code`) VALUES
  ('H0001', '001', 'YW-SR-FF'),
  ('H0001', '002', 'YW-SR-FF'),
  ('H0001', '002', 'YW-SR-SP');

-- Goods units: the add-goods window picks its unit from this list (the goods import adds more).
INSERT INTO `t_w_goods_unit` (`unit_code`, `unit_title`) VALUES
  ('WDW150101000001', '个'),
  ('WDW150101000002', '瓶'),
  ('WDW150101000003', '包'),
  ('WDW150101000004', '盒'),
  ('WDW150101000005', '件');

-- The goods that a charged breakfast voucher (TemporaryVM: the hotel's code + "000001") and a parking fee (CarRegistrationVM,
-- CarRenewalVM: + "000002") are billed as, in the warehouse of the hotel's code + "000001", sold without stock; the bill
-- line's stock row is looked up by goods, warehouse and mini_sale 1 (SaveMinibarHAccounts).
INSERT INTO `t_w_goods` (`hotel_code`, `goods_code`, `goods_title`, `mini_sale`, `sale_byzero`, `warehouse_code`) VALUES
  ('H0001', 'H0001000001', '早餐券', 1, 1, 'H0001000001'),
  ('H0001', 'H0001000002', '停车费', 1, 1, 'H0001000001');

INSERT INTO `t_w_goods_store` (`hotel_code`, `goods_code`, `warehouse_code`, `mini_sale`, `sale_by_zero`, `store_num`) VALUES
  ('H0001', 'H0001000001', 'H0001000001', 1, 1, 0),
  ('H0001', 'H0001000002', 'H0001000001', 1, 1, 0);
