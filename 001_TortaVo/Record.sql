-- Record.sql: SQLite schema and start-up rows of Record.db (TortaVo / DRAMEVAN).
CREATE TABLE IF NOT EXISTS TBSystemConfig (
  ShopID TEXT DEFAULT '',
  ShopName TEXT DEFAULT '',
  Phone TEXT DEFAULT '',
  Address TEXT DEFAULT '',
  Guanggaoyu TEXT DEFAULT '',
  SysVersion TEXT DEFAULT '',
  ServerIP TEXT DEFAULT '',
  IsRounding TEXT DEFAULT '0',
  Xiaoshuwei TEXT DEFAULT '2',
  IsPointSettle TEXT DEFAULT '0',
  IsUseTouch TEXT DEFAULT '0',
  IsDirectly TEXT DEFAULT '0',
  StockSale TEXT DEFAULT '0',
  PrintBack TEXT DEFAULT '0',
  PrintPage0 TEXT DEFAULT '1',
  PrintPage1 TEXT DEFAULT '1',
  PrintType1 TEXT DEFAULT '0',
  CookPrintWidth TEXT DEFAULT '80',
  CounterPrintWidth TEXT DEFAULT '80',
  Login_Gubum INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBUserInfo (
  UserID TEXT PRIMARY KEY,
  UserName0 TEXT DEFAULT '',
  UserName1 TEXT DEFAULT '',
  PassWord TEXT DEFAULT '',
  QueryID TEXT DEFAULT '',
  BusinessRange TEXT DEFAULT '',
  UseYN INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBUserPower (
  UserID TEXT,
  MenuTire TEXT
);
CREATE TABLE IF NOT EXISTS TBProgram (
  MenuTire TEXT,
  MenuTitle0 TEXT DEFAULT '',
  MenuTitle1 TEXT DEFAULT '',
  MenuPath TEXT DEFAULT '',
  Keys TEXT DEFAULT '',
  SystemFlag INTEGER DEFAULT 0,
  UseYn INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBComboList (
  ListName TEXT,
  ItemValue TEXT,
  ItemText0 TEXT DEFAULT '',
  ItemText1 TEXT DEFAULT '',
  ItemSort INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBPlace (
  PlaceID TEXT PRIMARY KEY,
  PlaceName0 TEXT DEFAULT '',
  PlaceName1 TEXT DEFAULT '',
  IsFront INTEGER DEFAULT 0,
  IsStock INTEGER DEFAULT 0,
  IsConsume INTEGER DEFAULT 0,
  Print0 TEXT DEFAULT '',
  DeliveryID TEXT DEFAULT '0',
  OrderID INTEGER DEFAULT 0,
  Print_tp INTEGER DEFAULT 0,
  Paper_tp INTEGER DEFAULT 0,
  Print_cnt INTEGER DEFAULT 1
);
CREATE TABLE IF NOT EXISTS TBDelivery (
  DeliveryID TEXT PRIMARY KEY,
  Name0 TEXT DEFAULT '',
  Name1 TEXT DEFAULT '',
  Prints TEXT DEFAULT '',
  Print_tp INTEGER DEFAULT 0,
  Paper_tp INTEGER DEFAULT 0,
  Print_cnt INTEGER DEFAULT 1
);
CREATE TABLE IF NOT EXISTS TBPrint (
  PrintID TEXT,
  PrintName TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBTableArea (
  AreaID INTEGER PRIMARY KEY,
  AreaName0 TEXT DEFAULT '',
  AreaName1 TEXT DEFAULT '',
  PlaceID TEXT DEFAULT '',
  DeliveryID TEXT DEFAULT '0',
  OrderID INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBTableType (
  TypeID INTEGER PRIMARY KEY,
  TypeName0 TEXT DEFAULT '',
  TypeName1 TEXT DEFAULT '',
  BaseConsume REAL DEFAULT 0,
  Service REAL DEFAULT 0,
  OpenType INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBTableList (
  TableID TEXT PRIMARY KEY,
  TableName0 TEXT DEFAULT '',
  TableName1 TEXT DEFAULT '',
  AreaID INTEGER DEFAULT 0,
  TableType INTEGER DEFAULT 0,
  TableState INTEGER DEFAULT 1,
  InputID TEXT DEFAULT '',
  BookingID TEXT DEFAULT '',
  Amount REAL DEFAULT 0,
  Deposit REAL DEFAULT 0,
  OrderID INTEGER DEFAULT 0,
  CheckInTime TEXT DEFAULT '',
  UserID TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBTableChange (
  FromTable TEXT,
  ToTable TEXT,
  InputID TEXT,
  UserID TEXT,
  InDate TEXT
);
CREATE TABLE IF NOT EXISTS TBClientList (
  TableID TEXT,
  IP TEXT DEFAULT '',
  State TEXT DEFAULT '0'
);
CREATE TABLE IF NOT EXISTS TBTouch (
  MainID INTEGER PRIMARY KEY,
  TableID TEXT DEFAULT '',
  TableIDOld TEXT DEFAULT '',
  Flag INTEGER DEFAULT 0,
  Counts INTEGER DEFAULT 0,
  Message TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBTouchAddConsum (
  MainID INTEGER
);
CREATE TABLE IF NOT EXISTS TBOrderList (
  OrderID INTEGER PRIMARY KEY,
  OrderName0 TEXT DEFAULT '',
  OrderName1 TEXT DEFAULT '',
  StartTime TEXT DEFAULT '',
  EndTime TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBMenuClass (
  ClassID INTEGER,
  ClassName0 TEXT DEFAULT '',
  ClassName1 TEXT DEFAULT '',
  ParentID INTEGER DEFAULT 0,
  Flag INTEGER DEFAULT 0,
  OrderID INTEGER DEFAULT 0,
  UseYn INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBUnit (
  UnitID INTEGER,
  UnitName0 TEXT DEFAULT '',
  UnitName1 TEXT DEFAULT '',
  UseYn INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBRemark (
  RemarkID INTEGER,
  RemarkType INTEGER DEFAULT 0,
  RemarkName0 TEXT DEFAULT '',
  RemarkName1 TEXT DEFAULT '',
  QueryID TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBServiceRing (
  RingID INTEGER,
  RingName0 TEXT DEFAULT '',
  RingName1 TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBMenuList (
  MenuID TEXT PRIMARY KEY,
  MenuName0 TEXT DEFAULT '',
  MenuName1 TEXT DEFAULT '',
  QueryID TEXT DEFAULT '',
  MenuImage TEXT DEFAULT '',
  ClassID INTEGER DEFAULT 0,
  UnitID INTEGER DEFAULT 0,
  SPrice REAL DEFAULT 0,
  CPrice REAL DEFAULT 0,
  MPrice REAL DEFAULT 0,
  Rate REAL DEFAULT 0,
  OrderID INTEGER DEFAULT 0,
  RemarkName0 TEXT DEFAULT '',
  RemarkName1 TEXT DEFAULT '',
  IsSale INTEGER DEFAULT 1,
  PlaceID TEXT DEFAULT '',
  IsCompo INTEGER DEFAULT 0,
  IsStock INTEGER DEFAULT 0,
  AlarmStock REAL DEFAULT 0,
  IsDiscount INTEGER DEFAULT 0,
  IsStop INTEGER DEFAULT 0,
  IsSeason INTEGER DEFAULT 0,
  IsService INTEGER DEFAULT 0,
  IsMCount INTEGER DEFAULT 0,
  IsShowClient INTEGER DEFAULT 0,
  UseYn INTEGER DEFAULT 0,
  IsHotMenu INTEGER DEFAULT 0,
  Time1 INTEGER DEFAULT 0,
  Time2 INTEGER DEFAULT 0,
  IsBixuan INTEGER DEFAULT 0,
  IsTongpei INTEGER DEFAULT 0,
  IsChainMenu INTEGER DEFAULT 0,
  Stock REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBMenuSpeck (
  MenuID TEXT,
  SpeckID INTEGER DEFAULT 1,
  SpeckName TEXT DEFAULT '',
  SPrice REAL DEFAULT 0,
  CPrice REAL DEFAULT 0,
  WPrice REAL DEFAULT 0,
  MPrice REAL DEFAULT 0,
  Stock REAL DEFAULT 0,
  AlarmStock REAL DEFAULT 0,
  IsSale INTEGER DEFAULT 1
);
CREATE TABLE IF NOT EXISTS TBMenuCompose (
  MenuID TEXT,
  SubMenuID TEXT,
  Nums REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBMenuGoods (
  MenuID TEXT,
  GoodsID TEXT,
  Nums REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBPlaceGoods (
  PlaceID TEXT,
  MenuID TEXT,
  Stock REAL DEFAULT 0,
  IsSale INTEGER DEFAULT 1
);
CREATE TABLE IF NOT EXISTS TBMenuTime (
  TableID TEXT,
  MenuName TEXT DEFAULT '',
  Counts REAL DEFAULT 0,
  TimeXia TEXT DEFAULT '',
  TimeHua TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBDiscountType (
  DiscountID INTEGER,
  DiscountName0 TEXT DEFAULT '',
  DiscountName1 TEXT DEFAULT '',
  DiscountFlag INTEGER DEFAULT 0,
  DiscountValue REAL DEFAULT 1,
  Monday INTEGER DEFAULT 0,
  Tuesday INTEGER DEFAULT 0,
  Wednesday INTEGER DEFAULT 0,
  Thursday INTEGER DEFAULT 0,
  Friday INTEGER DEFAULT 0,
  Saturday INTEGER DEFAULT 0,
  Sunday INTEGER DEFAULT 0,
  StrDate TEXT DEFAULT '',
  EndDate TEXT DEFAULT '',
  OrderID INTEGER DEFAULT 0,
  IsDefault INTEGER DEFAULT 0,
  UseYn INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBDiscountRange (
  DiscountID INTEGER,
  ClassID INTEGER,
  DiscountValue REAL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS TBCheckIn (
  InputID TEXT PRIMARY KEY,
  CheckInFlag INTEGER DEFAULT 0,
  TableID TEXT DEFAULT '',
  GuestCount INTEGER DEFAULT 0,
  GuestName TEXT DEFAULT '',
  StrTime TEXT DEFAULT '',
  StrWorkTime TEXT DEFAULT '',
  StrUserID TEXT DEFAULT '',
  StrPlaceID TEXT DEFAULT '',
  StrCounterID TEXT DEFAULT '',
  StrOrderID TEXT DEFAULT '',
  GroupID TEXT DEFAULT '',
  ConsumPrice REAL DEFAULT 0,
  BaseConsume REAL DEFAULT 0,
  Service REAL DEFAULT 0,
  Rate REAL DEFAULT 0,
  SumShould REAL DEFAULT 0,
  CardDisCount REAL DEFAULT 0,
  DisCountType TEXT DEFAULT '',
  DisCountCard TEXT DEFAULT '',
  PointCard TEXT DEFAULT '',
  PointNum REAL DEFAULT 0,
  SuiyiDisCount REAL DEFAULT 0,
  DJDisCount REAL DEFAULT 0,
  ReceivedCard REAL DEFAULT 0,
  MenberID TEXT DEFAULT '',
  CardID TEXT DEFAULT '',
  ReceivedTicket REAL DEFAULT 0,
  ReceivedIC REAL DEFAULT 0,
  ICCardNO TEXT DEFAULT '',
  ReceivedCredit REAL DEFAULT 0,
  CompanyID TEXT DEFAULT '',
  IsSettle INTEGER DEFAULT 0,
  SettleType INTEGER DEFAULT 0,
  ReceivedCash REAL DEFAULT 0,
  SumCost REAL DEFAULT 0,
  MPrice REAL DEFAULT 0,
  Memos TEXT DEFAULT '',
  EndTime TEXT DEFAULT '',
  EndWorkTime TEXT DEFAULT '',
  EndUserID TEXT DEFAULT '',
  EndPlaceID TEXT DEFAULT '',
  EndCounterID TEXT DEFAULT '',
  EndOrderID TEXT DEFAULT '',
  Invoice REAL DEFAULT 0,
  Deposit REAL DEFAULT 0,
  FanDate TEXT DEFAULT '',
  InputIDP TEXT DEFAULT '',
  UpState INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBConsumList (
  InputID TEXT,
  OrderNo INTEGER,
  MenuID TEXT,
  MenuName TEXT DEFAULT '',
  SPrice REAL DEFAULT 0,
  CPrice REAL DEFAULT 0,
  MPrice REAL DEFAULT 0,
  Rate REAL DEFAULT 0,
  BuyTime TEXT DEFAULT '',
  BuyFlag INTEGER DEFAULT 1,
  TargetID TEXT DEFAULT '',
  BuyType INTEGER DEFAULT 0,
  Counts REAL DEFAULT 0,
  CountFlag REAL DEFAULT 1,
  States INTEGER DEFAULT 0,
  InUser TEXT DEFAULT '',
  TerminalID TEXT DEFAULT '',
  Memos TEXT DEFAULT '',
  PlaceID TEXT DEFAULT '',
  MenuType INTEGER DEFAULT 0,
  UnitID INTEGER DEFAULT 0,
  ClassID INTEGER DEFAULT 0,
  UpState INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBEndConsumList (
  InputID TEXT,
  OrderNo INTEGER,
  MenuID TEXT,
  MenuName TEXT DEFAULT '',
  SPrice REAL DEFAULT 0,
  ZPrice REAL DEFAULT 0,
  CPrice REAL DEFAULT 0,
  MPrice REAL DEFAULT 0,
  Rate REAL DEFAULT 0,
  BuyTime TEXT DEFAULT '',
  BuyFlag INTEGER DEFAULT 1,
  TargetID TEXT DEFAULT '',
  BuyType INTEGER DEFAULT 0,
  Counts REAL DEFAULT 0,
  CountFlag REAL DEFAULT 1,
  InUser TEXT DEFAULT '',
  TerminalID TEXT DEFAULT '',
  Memos TEXT DEFAULT '',
  PlaceID TEXT DEFAULT '',
  MenuType INTEGER DEFAULT 0,
  UnitID INTEGER DEFAULT 0,
  ClassID INTEGER DEFAULT 0,
  SettleType INTEGER DEFAULT 0,
  UpState INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBWaiterBonus (
  UserID TEXT,
  InputID TEXT,
  Service REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBBookingMain (
  BookingID TEXT PRIMARY KEY,
  BookingFlag INTEGER DEFAULT 0,
  Deposit REAL DEFAULT 0,
  EndTime TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBBookingList (
  BookingID TEXT,
  MenuID TEXT,
  Counts REAL DEFAULT 0,
  Remark TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBTakeAway (
  Tel TEXT,
  Adds TEXT DEFAULT '',
  Price REAL DEFAULT 0,
  Counts REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBWaimaiList (
  guid TEXT PRIMARY KEY,
  InputID TEXT DEFAULT '',
  Tel TEXT DEFAULT '',
  Adds TEXT DEFAULT '',
  States INTEGER DEFAULT 0,
  Memos TEXT DEFAULT '',
  paotuiNM TEXT DEFAULT '',
  paotuiTel TEXT DEFAULT '',
  openID TEXT DEFAULT '',
  inDate TEXT DEFAULT '',
  udate TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBPayList (
  out_trade_no TEXT,
  trade_no TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBMenberType (
  MenberTypeID TEXT,
  MenberTypeName0 TEXT DEFAULT '',
  MenberTypeName1 TEXT DEFAULT '',
  IsPoint INTEGER DEFAULT 0,
  IsDiscount INTEGER DEFAULT 0,
  IsDeposit INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBMenberInfo (
  MenberID TEXT PRIMARY KEY,
  MenberName0 TEXT DEFAULT '',
  MenberName1 TEXT DEFAULT '',
  CardID TEXT DEFAULT '',
  MenberTypeID TEXT DEFAULT '',
  PassWord TEXT DEFAULT '',
  Sex TEXT DEFAULT '',
  Birthday TEXT DEFAULT '',
  phone TEXT DEFAULT '',
  Point REAL DEFAULT 0,
  Amount REAL DEFAULT 0,
  IsUse INTEGER DEFAULT 0,
  EndDate TEXT DEFAULT '00000000',
  States TEXT DEFAULT '',
  InDate TEXT DEFAULT '',
  InUser TEXT DEFAULT '',
  IsPoint INTEGER DEFAULT 0,
  IsDiscount INTEGER DEFAULT 0,
  IsDeposit INTEGER DEFAULT 0,
  YijiFenxiao TEXT DEFAULT '',
  ErjiFenxiao TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBCardBusiness (
  MenberID TEXT,
  OrderID TEXT,
  CardID TEXT DEFAULT '',
  ShopName TEXT DEFAULT '',
  Flag INTEGER DEFAULT 0,
  AmountInOut REAL DEFAULT 0,
  AmountService REAL DEFAULT 0,
  InputID TEXT DEFAULT '',
  AmountConsum REAL DEFAULT 0,
  AmountMoney REAL DEFAULT 0,
  AmountPoint REAL DEFAULT 0,
  GoodsID TEXT DEFAULT '',
  GoodsNum REAL DEFAULT 0,
  MinusPoint REAL DEFAULT 0,
  MenberIDMobile TEXT DEFAULT '',
  CardIDMobile TEXT DEFAULT '',
  AmountMobile REAL DEFAULT 0,
  AmountBalance REAL DEFAULT 0,
  PointBalance REAL DEFAULT 0,
  NewCardID TEXT DEFAULT '',
  InDate TEXT DEFAULT '',
  InUser TEXT DEFAULT '',
  UserName0 TEXT DEFAULT '',
  UserName1 TEXT DEFAULT '',
  DownDate TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBGetPoint (
  GoodsID TEXT,
  GoodsName0 TEXT DEFAULT '',
  GoodsName1 TEXT DEFAULT '',
  MinusPoint REAL DEFAULT 0,
  MaxNum REAL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TBCreditCompany (
  CompanyID TEXT PRIMARY KEY,
  CompanyName0 TEXT DEFAULT '',
  CompanyName1 TEXT DEFAULT '',
  QueryID TEXT DEFAULT '',
  Contact0 TEXT DEFAULT '',
  Contact1 TEXT DEFAULT '',
  Tel TEXT DEFAULT '',
  MaxMoney REAL DEFAULT 0,
  CreditAmount REAL DEFAULT 0,
  Amount REAL DEFAULT 0,
  UseYn INTEGER DEFAULT 0,
  States TEXT DEFAULT ''
);
CREATE TABLE IF NOT EXISTS TBCreditList (
  CompanyID TEXT,
  OrderID TEXT,
  InputID TEXT DEFAULT '',
  Amount REAL DEFAULT 0,
  CreditAmount REAL DEFAULT 0,
  BalanceAmount REAL DEFAULT 0,
  InDate TEXT DEFAULT '',
  InUser TEXT DEFAULT '',
  UserName0 TEXT DEFAULT '',
  UserName1 TEXT DEFAULT '',
  DownDate TEXT DEFAULT ''
);
CREATE VIEW IF NOT EXISTS ViewMenuList AS
SELECT M.MenuID, M.MenuName0, M.MenuName1, M.QueryID, M.MenuImage, M.ClassID, M.UnitID,
  M.SPrice, M.CPrice, M.MPrice, M.Rate, M.OrderID, M.RemarkName0, M.RemarkName1, M.IsSale, M.PlaceID,
  M.IsCompo, M.IsStock, M.AlarmStock, M.IsDiscount, M.IsStop, M.IsSeason, M.IsService, M.IsMCount,
  M.IsShowClient, M.UseYn, M.IsHotMenu, M.Time1, M.Time2, M.IsBixuan, M.IsTongpei, M.IsChainMenu, M.Stock,
  U.UnitName0, U.UnitName1, C.ClassName0, C.ClassName1, C.OrderID AS COrderID
FROM TBMenuList M
LEFT JOIN TBUnit U ON U.UnitID = M.UnitID
LEFT JOIN TBMenuClass C ON C.ClassID = M.ClassID;
INSERT INTO TBSystemConfig (ShopID, ShopName, Phone, Address, Guanggaoyu, SysVersion, ServerIP, IsRounding, Xiaoshuwei, IsPointSettle, IsUseTouch, IsDirectly, StockSale, PrintBack, PrintPage0, PrintPage1, PrintType1, CookPrintWidth, CounterPrintWidth, Login_Gubum)
VALUES ('S0001', '我的餐厅', '', '', '谢谢惠顾，欢迎再次光临！', '1.0.7.7', '', '0', '2', '0', '0', '0', '0', '0', '1', '1', '0', '80', '80', 0);
INSERT INTO TBUserInfo (UserID, UserName0, UserName1, PassWord, QueryID, BusinessRange, UseYN) VALUES ('0001', '管理员', '管理员', '', '', '', 0);
INSERT INTO TBPlace (PlaceID, PlaceName0, PlaceName1, IsFront, IsStock, IsConsume, Print0, DeliveryID, OrderID, Print_tp, Paper_tp, Print_cnt) VALUES ('01', '前台', '前台', 1, 0, 1, '不打印', '0', 1, 0, 0, 1);
INSERT INTO TBComboList (ListName, ItemValue, ItemText0, ItemText1, ItemSort) VALUES
('BuyFlag', '1', '点单', 'Order', 1),
('BuyFlag', '2', '退单', 'Return', 2),
('BuyFlag', '3', '赠送', 'Gift', 3),
('BuyFlag', '6', '外卖', 'Takeaway', 6),
('BuyType', '0', '即起', 'Now', 1),
('BuyType', '1', '叫起', 'Hold', 2),
('BuyType', '2', '急起', 'Rush', 3),
('BuyType', '3', '起菜', 'Serve', 4),
('OpenType', '0', '先消费后结账', 'Pay after', 1),
('OpenType', '1', '先结账后消费', 'Pay first', 2),
('YesNo', '1', '是', 'Yes', 1),
('YesNo', '0', '否', 'No', 2),
('UseYn', '0', '使用', 'In use', 1),
('UseYn', '1', '停用', 'Stopped', 2),
('Sex', '0', '男', 'Male', 1),
('Sex', '1', '女', 'Female', 2),
('InOutFlag', '1', '存款', 'Deposit', 1),
('InOutFlag', '2', '取款', 'Withdraw', 2);
-- 其它支付的支付方式（主界面“其它”与会员卡结账的支付方式下拉框）
INSERT INTO TBServiceRing (RingID, RingName0, RingName1) VALUES (1, '银行卡', 'Bank card');
-- 系统菜单：MainC 顶部按钮按组打开（01 基本设置、02 考勤管理、03 会员管理、04 库存管理、06 查询统计、07 云端管理、08 系统维护），
-- MenuPath 为 TortaVo.IXVELIN. 之后的窗体名；管理员（0001）有全部权限
INSERT INTO TBProgram (MenuTire, MenuTitle0, MenuTitle1, MenuPath, Keys, SystemFlag, UseYn) VALUES
('010100', '房台区域', 'Areas', 'BaseInfo.AreaM', '', 0, 0),
('010200', '传菜部', 'Dispatch', 'BaseInfo.DeliveryM', '', 0, 0),
('010300', '打折方案', 'Discounts', 'BaseInfo.DiscountM', '', 0, 0),
('030100', '会员存取款', 'Deposits', 'Menbers.CardMoneyM', '', 0, 0),
('030200', '积分兑换', 'Points', 'Menbers.GetPointM', '', 0, 0),
('030300', '会员密码', 'Member password', 'Menbers.PassWordM', '', 0, 0),
('030400', '会员同步', 'Member sync', 'Menbers.MemberInfoU', '', 0, 0),
('040100', '原材料', 'Raw materials', 'BaseInfo.RawM', '', 0, 0),
('040200', '消耗品', 'Consumables', 'BaseInfo.ConsumablesM', '', 0, 0),
('060100', '会员消费查询', 'Member consumption', 'Menbers.MemberConsumM', '', 0, 0),
('070100', '发布招聘', 'Jobs', 'Talretec.JopM', '', 0, 0),
('070200', '购买短信', 'SMS', 'Systems.frmSMS', '', 0, 0),
('080100', '密码管理', 'Password', 'Systems.frmPassword', '', 0, 0);
INSERT INTO TBUserPower (UserID, MenuTire) SELECT '0001', MenuTire FROM TBProgram;
