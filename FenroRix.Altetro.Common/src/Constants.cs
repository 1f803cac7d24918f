using System.ComponentModel;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 活动来源
/// </summary>
public enum ActivitySource
{
    /// <summary>
    /// 活动系统
    /// </summary>
    OutActivity,
    /// <summary>
    /// 会员优惠券
    /// </summary>
    MemberCoupon,
    /// <summary>
    /// 积分优惠券
    /// </summary>
    ScoreCoupon
}

/// <summary>
/// 活动标签
/// </summary>
public enum ActivityTag
{
    /// <summary>
    /// 生日
    /// </summary>
    Birth
}

/// <summary>
/// 收银端到服务端的通知类型
/// </summary>
public enum CashierToServiceNotifyType
{
    /// <summary>
    /// This is the only member, so it is also the value 0 that an unassigned field of this type
    /// holds. MessageType has a member of the same name with value 9, so the two must be mapped by
    /// name, never cast. Casting 0 into MessageType gives StorePrint.
    /// </summary>
    UpdateStock
}

/// <summary>
/// 客户端通道操作方式
/// </summary>
public enum ClientOperateMode
{
    /// <summary>
    /// 登录
    /// </summary>
    Login,
    
    /// <summary>
    /// 登出
    /// </summary>
    Logout,
    
    /// <summary>
    /// 切换
    /// </summary>
    Switch
}

/// <summary>
/// 收银端设置类型
/// </summary>
public enum ClientSettingType
{
    /// <summary>
    /// Members carry implicit values from 0 in declaration order: StoreId 0, DataContext 1,
    /// MessagePrompt 2. Inserting or reordering members changes those numbers wherever a setting
    /// type is stored or compared as an integer.
    /// </summary>
    StoreId,

    /// <summary>
    /// 数据上下文URL
    /// </summary>
    DataContext,

    /// <summary>
    /// 消息提示开关
    /// </summary>
    MessagePrompt,

    /// <summary>
    /// 语音通知设置
    /// </summary>
    VoiceSetting
}

/// <summary>
/// 数据字典组
/// </summary>
public enum DataDicGroup
{
    /// <summary>
    /// 分类
    /// </summary>
    GoodCategory,
    /// <summary>
    /// 商品属性
    /// </summary>
    GoodAttribute,
    /// <summary>
    /// 商品标签
    /// </summary>
    GoodTags,
    /// <summary>
    /// 桌台
    /// </summary>
    DeskCategory,
    /// <summary>
    /// 就餐费用
    /// </summary>
    MealCost,
    /// <summary>
    /// 支付方式
    /// </summary>
    StorePayment,
    /// <summary>
    /// 营业时间
    /// </summary>
    StoreTime,
    /// <summary>
    /// 摊位
    /// </summary>
    Stall,
    /// <summary>
    /// 票据标签
    /// </summary>
    TagPrint,
    /// <summary>
    /// 退菜原因
    /// </summary>
    ReturnGoodReason,
    /// <summary>
    /// 自定义优惠名称
    /// </summary>
    CustomOffers,
    /// <summary>
    /// 整单备注
    /// </summary>
    OrderRemark,
    /// <summary>
    /// 单品备注
    /// </summary>
    GoodRemark,
    /// <summary>
    /// 门店宣传
    /// </summary>
    StoreActivity,
    /// <summary>
    /// 第三方接口配置
    /// </summary>
    ThirdpartInterface,
    /// <summary>
    /// 物料
    /// </summary>
    Material,
    /// <summary>
    /// 商城分类
    /// </summary>
    MallGoodCategory,
    /// <summary>
    /// 微信点外卖绑定账号
    /// </summary>
    WechatWmBindingUser,
    /// <summary>
    /// 微信小程序绑定账号
    /// </summary>
    WechatBindingUser,
    /// <summary>
    /// 商城运费
    /// </summary>
    MallFreight,
    /// <summary>
    /// 京东映射
    /// </summary>
    JingdongMapping,
    /// <summary>
    /// 美团映射
    /// </summary>
    MeituanMapping,
    /// <summary>
    /// 饿了么映射
    /// </summary>
    ElemeMapping
}

/// <summary>
/// 配送方式
/// </summary>
public enum DeliveryMode
{
    /// <summary>
    /// 平台配送
    /// </summary>
    Third,
    /// <summary>
    /// 店铺配送
    /// </summary>
    Own,
    /// <summary>
    /// 到店自提
    /// </summary>
    Self
}

/// <summary>
/// 餐桌状态
/// </summary>
public enum DeskStatus
{
    /// <summary>
    /// 未知
    /// </summary>
    None,
    /// <summary>
    /// 使用中
    /// </summary>
    Using,
    /// <summary>
    /// 空闲
    /// </summary>
    Free,
    /// <summary>
    /// 已点单
    /// </summary>
    Submit
}

/// <summary>
/// 实体类型
/// </summary>
public enum EntityType
{
    /// <summary>
    /// 店铺
    /// </summary>
    Store,
    /// <summary>
    /// 商品
    /// </summary>
    Good,
    /// <summary>
    /// 商品规格
    /// </summary>
    GoodFormat,
    /// <summary>
    /// 餐桌
    /// </summary>
    Desk,
    /// <summary>
    /// 员工
    /// </summary>
    Staff,
    /// <summary>
    /// 订单
    /// </summary>
    Order,
    /// <summary>
    /// 后台登录用户
    /// </summary>
    User,
    /// <summary>
    /// 优惠券
    /// </summary>
    Coupon,
    /// <summary>
    /// 标准订单
    /// </summary>
    OutOrder,
    /// <summary>
    /// 营销物料
    /// </summary>
    Material,
    /// <summary>
    /// 线上商品
    /// </summary>
    MallGood,
    /// <summary>
    /// 线上订单
    /// </summary>
    MallOrder
}

/// <summary>
/// 文件类型
/// </summary>
public enum FileType
{
    /// <summary>
    /// Logo图片
    /// </summary>
    Logo = 1,
    /// <summary>
    /// 营业执照
    /// </summary>
    License = 2,
    /// <summary>
    /// 商品图片
    /// </summary>
    Good = 3,
    /// <summary>
    /// 用户上传图片
    /// </summary>
    User = 4,
}

/// <summary>
/// 性别
/// </summary>
public enum Gender
{
    /// <summary>
    /// 男
    /// </summary>
    Male = 1,
    /// <summary>
    /// 女
    /// </summary>
    Female = 2
}

/// <summary>
/// 商品销售场景
/// </summary>
[Flags]
public enum GoodScope
{
    /// <summary>
    /// 标准订单接口
    /// </summary>
    Out = 1,
    
    /// <summary>
    /// 店铺
    /// </summary>
    In = 2
}

/// <summary>
/// 商品状态
/// </summary>
public enum GoodStatus
{
    /// <summary>
    /// 上架
    /// </summary>
    Up,
    /// <summary>
    /// 下架
    /// </summary>
    Down
}

/// <summary>
/// 商品类型
/// </summary>
public enum GoodType
{
    /// <summary>
    /// 普通
    /// </summary>
    Normal = 1,
    
    /// <summary>
    /// 套餐
    /// </summary>
    SetMeal = 2
}

/// <summary>
/// 操作日志类型
/// </summary>
public enum LoggerType
{
    /// <summary>
    /// None is 0, so a log entry whose type was never assigned reads as None rather than as an
    /// operation. CreateGood through GiveCoupon follow as 1 to 8, and adding a member before the
    /// end renumbers the rest.
    /// </summary>
    None,
    /// <summary>
    /// 创建商品
    /// </summary>
    CreateGood,
    /// <summary>
    /// 更新商品
    /// </summary>
    UpdateGood,
    /// <summary>
    /// 删除商品
    /// </summary>
    DeleteGood,
    /// <summary>
    /// 上架商品
    /// </summary>
    UpGood,
    /// <summary>
    /// 下架商品
    /// </summary>
    DownGood,
    /// <summary>
    /// 推送商品到别的门店
    /// </summary>
    CopyGood,
    /// <summary>
    /// 批量更新商品分类
    /// </summary>
    BatchUpdateGoodCategory,
    
    /// <summary>
    /// 赠送优惠券
    /// </summary>
    GiveCoupon
}

/// <summary>
/// 商城配送方式
/// </summary>
public enum MallLogisticsType
{
    /// <summary>
    /// 顺丰
    /// </summary>
    Shunfeng = 0,
    /// <summary>
    /// 宜程飞客
    /// </summary>
    Yichengfeike = 1,
    /// <summary>
    /// 第三方
    /// </summary>
    Other = 2
}

/// <summary>
/// 商城订单状态
/// </summary>
public enum MallOrderStatus
{
    /// <summary>
    /// 未支付
    /// </summary>
    NotPay,
    /// <summary>
    /// 正常
    /// </summary>
    Normal,
    /// <summary>
    /// 完成
    /// </summary>
    Finish,
    /// <summary>
    /// 取消
    /// </summary>
    Cancel,
    /// <summary>
    /// 已退款
    /// </summary>
    Refunded,
    /// <summary>
    /// 已发货
    /// </summary>
    Sended
}

/// <summary>
/// 营销活动使用场景
/// </summary>
[Flags]
public enum MarketingScoped
{
    /// <summary>
    /// 店铺
    /// </summary>
    Store = 1,
    /// <summary>
    /// 标准订单
    /// </summary>
    Out = 2,
    /// <summary>
    /// 线上
    /// </summary>
    Mall = 4
}

/// <summary>
/// 营销类型
/// </summary>
public enum MarketingType
{
    /// <summary>
    /// Numbering starts at 1 and no member has the value 0. default(MarketingType), which is what
    /// an unassigned field holds, therefore matches neither Good nor FullReduce.
    /// </summary>
    Good = 1,
    
    FullReduce = 2
}

/// <summary>
/// 消息类型
/// </summary>
public enum MessageType
{
    /// <summary>
    /// 厨房消息
    /// </summary>
    StorePrint,
    /// <summary>
    /// 前厅消息
    /// </summary>
    OutPrint,
    /// <summary>
    /// 退菜
    /// </summary>
    Refund,
    /// <summary>
    /// 线上订单通知
    /// </summary>
    MallNotify,
    /// <summary>
    /// 线上退款通知
    /// </summary>
    MallRefundNotify,
    /// <summary>
    /// 订单修改通知
    /// </summary>
    StoreOrderChange,
    /// <summary>
    /// 推送订单到收银端
    /// </summary>
    StoreOrderSubmit,
    /// <summary>
    /// 测试打印
    /// </summary>
    PrintTest,
    /// <summary>
    /// 商品库存变化
    /// </summary>
    StockChange,
    /// <summary>
    /// 商品库存变化
    /// </summary>
    UpdateStock,
    /// <summary>
    /// 店铺信息变化
    /// </summary>
    StoreInfoChange,
    /// <summary>
    /// 三方平台订单
    /// </summary>
    PlatformOrderPrint
}

/// <summary>
/// 订单活动类型
/// </summary>
public enum OrderActivityType
{
    /// <summary>
    /// Each member carries a Description attribute with its Chinese label. The numbers are explicit
    /// and do not line up with StoreActivityType: StoreActivityType.Coupon is 2, and casting it
    /// here gives FullReduce rather than Coupon. Convert between the two by name.
    /// </summary>
    [Description("未定义")]
    None = 0,
    [Description("新客立减")]
    NewCustom = 1,
    [Description("满减")]
    FullReduce = 2,
    [Description("优惠券")]
    Coupon = 3,
    [Description("商品折扣")]
    GoodDiscount = 4,
    [Description("订单折扣")]
    OrderDiscount = 5,
    [Description("整单立减")]
    OrderPreferential = 6,
    /// <summary>
    /// Good is 7 here but 5 in StoreActivityType.
    /// </summary>
    [Description("商品券")]
    Good = 7
}

/// <summary>
/// 订单商品状态
/// </summary>
public enum OrderGoodStatus
{
    /// <summary>
    /// 正常
    /// </summary>
    Normal,
    /// <summary>
    /// 已退款
    /// </summary>
    Refunded
}

/// <summary>
/// 订单来源
/// </summary>
public enum OrderSource
{
    /// <summary>
    /// None is 0, so an order with no source set reads as None. Out, Scan and Cachier follow as 1,
    /// 2 and 3, and keeping None first keeps unset and real sources distinct.
    /// </summary>
    None,
    /// <summary>
    /// 商城
    /// </summary>
    Out,
    /// <summary>
    /// 扫码点餐
    /// </summary>
    Scan,
    /// <summary>
    /// 收银端
    /// </summary>
    Cachier
}

/// <summary>
/// 标准订单商品状态
/// </summary>
public enum OutOrderGoodStatus
{
    /// <summary>
    /// 正常
    /// </summary>
    Normal,
    /// <summary>
    /// 退款中
    /// </summary>
    Refunding,
    /// <summary>
    /// 已退款
    /// </summary>
    Refunded
}

/// <summary>
/// 标准订单退款状态
/// </summary>
public enum OutOrderRefundStatus
{
    /// <summary>
    /// 未申请
    /// </summary>
    None,
    /// <summary>
    /// 申请中
    /// </summary>
    Apply,
    /// <summary>
    /// 已退款
    /// </summary>
    Finish
}

/// <summary>
/// 标准订单状态
/// </summary>
public enum OutOrderStatus
{
    /// <summary>
    /// 已支付
    /// </summary>
    Payed = 1,
    /// <summary>
    /// 已取消
    /// </summary>
    Cancel = 2,
    /// <summary>
    /// 商户已接单
    /// </summary>
    Receipted = 4,
    /// <summary>
    /// 配送员已接单
    /// </summary>
    DistributorReceipt = 8,
    /// <summary>
    /// 配送中
    /// </summary>
    Distribution = 16,
    /// <summary>
    /// 异常
    /// </summary>
    Exception = 32,
    /// <summary>
    /// 配送完成
    /// </summary>
    Achieve = 64,
    /// <summary>
    /// 已完成
    /// </summary>
    Finish = 128,
    /// <summary>
    /// 未支付
    /// </summary>
    NotPay = 256,
    /// <summary>
    /// 已评价
    /// </summary>
    Appraised = 512,
    /// <summary>
    /// 关闭
    /// </summary>
    Close = 1024,
    /// <summary>
    /// 已撤单
    /// </summary>
    CallOff = 2048,
    /// <summary>
    /// 订单超时
    /// </summary>
    Overtime = 4096,
    /// <summary>
    /// 未知
    /// </summary>
    Unknow = 8192,

    /// <summary>
    /// 无效订单（已取消、异常、未支付、已关闭、订单超时）
    /// </summary>
    Invalid = Cancel | Exception | NotPay | Close | Overtime,

    /// <summary>
    /// 有效订单（已支付、商户已接单、配送员已接单、配送中、配送完成、已完成、已评价、已撤单）
    /// </summary>
    Valid = Payed | Distribution | DistributorReceipt | Receipted | Finish | Achieve | Appraised | CallOff,

    /// <summary>
    /// 可退订单（已支付、商户已接单、配送员已接单、配送中）
    /// </summary>
    CanRefund = Payed | Receipted | DistributorReceipt | Distribution,

    /// <summary>
    /// 有效的未完成订单
    /// </summary>
    Unfinish = Payed | Receipted | DistributorReceipt | Distribution | CallOff
}

/// <summary>
/// 页面类型
/// </summary>
public enum PageType
{
    /// <summary>
    /// 订单页
    /// </summary>
    OrderPage,
    /// <summary>
    /// 报表页
    /// </summary>
    ReportPage
}

/// <summary>
/// 三方订单来源平台
/// </summary>
public enum PlatformOrderSource
{
    /// <summary>
    /// There is no None member. Meituan is 0, so an unassigned source cannot be told apart from
    /// Meituan; Eleme is 1 and Jingdong 2. DataDicGroup lists its mapping members in a different
    /// order (Jingdong, Meituan, Eleme), so the two enums cannot be converted by offset.
    /// </summary>
    Meituan,
    Eleme,
    Jingdong,
}

/// <summary>
/// 可打印情形
/// </summary>
[Flags]
public enum PrintMethod
{
    /// <summary>
    /// 收银时打印
    /// </summary>
    Reception = 1,
    /// <summary>
    /// 后厨打印
    /// </summary>
    Background = 2,
    
    /// <summary>
    /// 收银时打印和后厨打印
    /// </summary>
    All = Reception | Background
}

/// <summary>
/// 打印模式
/// </summary>
public enum PrintMode
{
    /// <summary>
    /// 点菜单
    /// </summary>
    [Description("点菜单")]
    PreOrder,
    /// <summary>
    /// 结算单
    /// </summary>
    [Description("结算单")]
    Payment,
    /// <summary>
    /// 加菜单
    /// </summary>
    [Description("加菜单")]
    Add,
    /// <summary>
    /// 退菜单
    /// </summary>
    [Description("退菜单")]
    Return,
    /// <summary>
    /// 补打
    /// </summary>
    [Description("补打")]
    Repeat,
    /// <summary>
    /// 外卖单
    /// </summary>
    [Description("外卖单")]
    TakeOut,
    /// <summary>
    /// 打包标签
    /// </summary>
    [Description("打包标签")]
    PackingLabel
}

/// <summary>
/// 打印机规格
/// </summary>
public enum PrinterFormat
{
    /// <summary>
    /// 58mm
    /// </summary>
    M58 = 1,
    /// <summary>
    /// 80mm
    /// </summary>
    M80
}

/// <summary>
/// 打印模式
/// </summary>
public enum PrinterMode
{
    /// <summary>
    /// None is 0, which is what a printer whose mode was never set reads as; Good, Part and Order
    /// are 1, 2 and 3. This is a separate enum from PrintMode even though both share the same
    /// summary text.
    /// </summary>
    None,
    /// <summary>
    /// 按商品类型
    /// </summary>
    Good,
    /// <summary>
    /// 按打印部件
    /// </summary>
    Part,
    /// <summary>
    /// 按订单
    /// </summary>
    Order
}

/// <summary>
/// 打印机使用情形
/// </summary>
[Flags]
public enum PrinterScope
{
    /// <summary>
    /// 标准订单接口
    /// </summary>
    Out = 1,
    
    /// <summary>
    /// 店铺
    /// </summary>
    In = 2
}

/// <summary>
/// 打印机状态
/// </summary>
public enum PrinterStatus
{
    /// <summary>
    /// 正常
    /// </summary>
    Normal,
    /// <summary>
    /// 停用
    /// </summary>
    Stop
}

/// <summary>
/// 打印机类型
/// </summary>
public enum PrinterType
{
    /// <summary>
    /// 标签与小票打印机
    /// </summary>
    Front,
    /// <summary>
    /// Behind is 1. Front is 0, so a printer whose type was never assigned reads as Front.
    /// </summary>
    Behind
}

/// <summary>
/// StockChange here is 0, while MessageType.StockChange is 8, so values of the two enums must be
/// translated by name, not cast.
/// </summary>
public enum RedisNotifyType
{
    StockChange,
    VoiceSettingUpdate,
    VoiceNotify
}

/// <summary>
/// 商品退款状态
/// </summary>
public enum RefundStatus
{
    /// <summary>
    /// 未申请
    /// </summary>
    None,
    /// <summary>
    /// 申请中
    /// </summary>
    Apply,
    /// <summary>
    /// 已退款
    /// </summary>
    Finish,
}

/// <summary>
/// 员工岗位
/// </summary>
[Flags]
public enum StaffPost
{
    /// <summary>
    /// 管理员
    /// <para>Hide</para>
    /// </summary>
    Manager = 1,
    /// <summary>
    /// 服务员
    /// </summary>
    Waiter = 2,
    /// <summary>
    /// 收银
    /// </summary>
    Cashier = 4,
    /// <summary>
    /// 厨师
    /// </summary>
    Cooker = 8
}

/// <summary>
/// 门店优惠类型
/// </summary>
public enum StoreActivityType
{
    /// <summary>
    /// 新客立减
    /// </summary>
    New,
    /// <summary>
    /// 满减
    /// </summary>
    FullReduce,
    /// <summary>
    /// 优惠券
    /// </summary>
    Coupon,
    /// <summary>
    /// 商品折扣
    /// </summary>
    Discount,
    /// <summary>
    /// Coupon 券包
    /// </summary>
    Return,
    /// <summary>
    /// 商品券
    /// </summary>
    Good
}

/// <summary>
/// 门店订单商品状态
/// </summary>
[Flags]
public enum StoreOrderGoodStatus
{
    /// <summary>
    /// 0000_0001  收银员点单
    /// </summary>
    Ordering = 1,

    /// <summary>
    /// 0000_0010  已下单
    /// </summary>
    Ordered = 2,

    /// <summary>
    /// 0000_0100  收银员加菜  
    /// </summary>
    Adding = 4,

    /// <summary>
    /// 0000_1000  已加菜
    /// </summary>
    Added = 8,

    /// <summary>
    /// 0001_0000  已退菜
    /// </summary>
    Returned = 16,

    /// <summary>
    /// 顾客下单
    /// </summary>
    UserOrdered = 32,

    /// <summary>
    /// 顾客加菜
    /// </summary>
    UserAdded = 64,

    /// <summary>
    /// 退菜中
    /// </summary>
    Canceling = 128,

    /// <summary>
    /// 制作中
    /// </summary>
    Handling = 256,
    
    /// <summary>
    /// 累计商品
    /// </summary>
    Cumulative = Ordering | Adding,
    
    /// <summary>
    /// 可退菜
    /// </summary>
    CanReturn = Ordered | Added,
    
    /// <summary>
    /// 结算页可见
    /// </summary>
    SettlementVisible = Ordering | Ordered | Added | UserOrdered | Returned,
    
    /// <summary>
    /// 加菜单可见
    /// </summary>
    AddingVisible = Adding | UserAdded,
    
    /// <summary>
    /// 厨师加菜和顾客加菜统一到加菜类型后，部分情况不需要计算。如结算时订单金额
    /// </summary>
    NoCalcAmount = Adding | UserAdded | Returned,
    
    /// <summary>
    /// 统计
    /// </summary>
    Statistic = Added | Ordered | Returned
}

/// <summary>
/// 门店订单状态
/// </summary>
[Flags]
public enum StoreOrderStatus
{
    /// <summary>
    /// 0000_0001 开单中
    /// </summary>
    Ordering = 1,

    /// <summary>
    /// 0000_0010 用餐中
    /// </summary>
    Eating = 2,

    /// <summary>
    /// 0000_0100 已结账
    /// </summary>
    Settled = 4,

    /// <summary>
    /// 0000_1000 未结账
    /// </summary>
    UnSettled = 8,

    /// <summary>
    /// 0001_0000 已取消
    /// </summary>
    Cancel = 16,

    /// <summary>
    /// 0010_0000 已退款
    /// </summary>
    Refunded = 32,

    /// <summary>
    /// 0100_0000 已提交
    /// </summary>
    Submit = 64,
    
    /// <summary>
    /// 有效订单
    /// </summary>
    Finish = Settled | UnSettled,

    /// <summary>
    /// 有效订单
    /// </summary>
    Valid = Eating | Settled | UnSettled,

    /// <summary>
    /// 查询无效订单
    /// </summary>
    Invalid = Ordering | Cancel | Refunded | Submit,

    /// <summary>
    /// 未完成的订单
    /// </summary>
    Unfinish = Ordering | Eating | Submit,
    
    /// <summary>
    /// 已经点过单的订单
    /// </summary>
    Ordered = Eating | Settled | UnSettled | Cancel | Refunded,
    
    /// <summary>
    /// 包含没有点过单的订单（开台）
    /// </summary>
    UnOrdered = Ordering | Submit,
}

/// <summary>
/// 门店类型
/// </summary>
public enum StoreType
{
    /// <summary>
    /// 零售门店
    /// </summary>
    Normal = 1,
    /// <summary>
    /// 联营门店
    /// </summary>
    Linkage = 2
}

/// <summary>
/// 收银端到XProcess的通知类型
/// </summary>
public enum XProcessNotifySource
{
    /// <summary>
    /// Client is 0, Service 1 and Down 2, so an unassigned source reads as Client. This enum and
    /// XProcessNotifyType share the same summary text but are separate types with their own
    /// numbering.
    /// </summary>
    Client,
    Service,
    Down
}

/// <summary>
/// 收银端到XProcess的通知类型
/// </summary>
public enum XProcessNotifyType
{
    /// <summary>
    /// GoodChange is 0 and OrderSubmit is 1. MessageType.StoreOrderSubmit is 6, so these values
    /// cannot be cast across to MessageType.
    /// </summary>
    GoodChange,
    OrderSubmit,
}
