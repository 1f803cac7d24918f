namespace FenroRix.Altetro.Common.Jingdong
{
    #region using

    using System;
    using System.Collections.Generic;

    #endregion



    /// <summary>
    /// Order detail as deserialised from the first resultList entry. Property names match the json
    /// keys case-insensitively through Newtonsoft's default binding. Money fields are ints, so any
    /// fractional amounts in the payload would fail to bind.
    /// </summary>
    public class JdOrder
    {
        #region 属性

        /// <summary>
        /// 订单ID
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// 订单来源
        /// 4－京东自营投到家 5－POP投到家 6－sop投到家 7-京东秒送、京东极速达订单
        /// </summary>
        public int SrcInnerType { get; set; }


        /// <summary>
        /// Kept as a raw string even though an OrderCustomerServiceRemark type exists.
        /// </summary>
        public string OrderCustomerServiceRemark { get; set; }

        /// <summary>
        /// 订单类型，目前该数据只用于万商异业3C模式订单标识
        /// </summary>
        public int OrderType { get; set; }


        /// <summary>
        /// 订单状态状
        /// </summary>
        public int OrderStatus { get; set; }


        /// <summary>
        /// 订单状态时间
        /// </summary>
        public DateTimeOffset OrderStatusTime { get; set; }


        /// <summary>
        /// 抢单时间
        /// </summary>
        public DateTimeOffset? GrabTime { get; set; }


        public string OrderVenderRemark { get; set; }


        /// <summary>
        /// 订单开始时间
        /// </summary>
        public DateTimeOffset OrderStartTime { get; set; }


        /// <summary>
        /// 下单时间(即开始计算履约时效方式)
        /// </summary>
        public DateTimeOffset OrderPurchaseTime { get; set; }


        /// <summary>
        /// 时效类型
        /// </summary>
        public int OrderAgingType { get; set; }


        /// <summary>
        /// 预计开始配送时间
        /// </summary>
        public DateTimeOffset? OrderPreStartDeliveryTime { get; set; }


        /// <summary>
        /// 预计结束配送时间
        /// </summary>
        public DateTimeOffset? OrderPreEndDeliveryTime { get; set; }


        /// <summary>
        /// 下单最晚揽件时间
        /// </summary>
        public DateTimeOffset? PickDeadline { get; set; }


        /// <summary>
        /// 取消时间
        /// </summary>
        public DateTimeOffset? OrderCancelTime { get; set; }

        /// <summary>
        /// 取消原因
        /// </summary>
        public string OrderCancelRemark { get; set; }


        /// <summary>
        /// Plain string with no parsing applied.
        /// </summary>
        public string OrgCode { get; set; }


        /// <summary>
        /// 买家Pin
        /// </summary>
        public string BuyerPin { get; set; }


        /// <summary>
        /// 买家姓名
        /// </summary>
        public string BuyerFullName { get; set; }


        /// <summary>
        /// 买家地址
        /// </summary>
        public string BuyerFullAddress { get; set; }


        /// <summary>
        /// 买家phone
        /// </summary>
        public string BuyerTelephone { get; set; }

        /// <summary>
        /// 买家mobile
        /// </summary>
        public string BuyerMobile { get; set; }


        /// <summary>
        /// Stored as a string so that leading zeros survive.
        /// </summary>
        public string LastFourDigitsOfBuyerMobile { get; set; }


        /// <summary>
        /// 配送全境仓no
        /// </summary>
        public string DeliveryStationNo { get; set; }


        /// <summary>
        /// 配送站点编号
        /// </summary>
        public string DeliveryStationNoIsv { get; set; }


        /// <summary>
        /// 配送站点名称
        /// </summary>
        public string DeliveryStationName { get; set; }


        /// <summary>
        /// 承运商编号
        /// </summary>
        public string DeliveryCarrierNo { get; set; }


        /// <summary>
        /// 承运商名称
        /// </summary>
        public string DeliveryCarrierName { get; set; }


        /// <summary>
        /// 物流订单号
        /// </summary>
        public string DeliveryBillNo { get; set; }


        /// <summary>
        /// 物流运单重量
        /// </summary>
        public double DeliveryPackageWeight { get; set; }


        /// <summary>
        /// 配送完成时间
        /// </summary>
        public DateTimeOffset? DeliveryConfirmTime { get; set; }

        /// <summary>
        /// 该订单支付方式
        /// </summary>
        public int OrderPayType { get; set; }


        /// <summary>
        /// 帐期类型
        /// 001:100%  002:50%先款 003:50%后款
        /// 京东支付才有，非京东的需跟随客户自己系统来控制, 不确认支付方式的或者未完成支付则返回default。仅支付方式应该自定义有赊账的UNPAY: 需要根据对接京东账号确认，
        /// 支付宝或微信ZFBPAY或WXPAY: 有可能56.8%（表示56.8%直接由C端用户在线支付，剩余43.2%在最终交易完成后就是这个终态再给到POP）
        /// </summary>
        public int PayChannel { get; set; }


        /// <summary>
        /// 订单商品总价
        /// </summary>
        public int OrderTotalMoney { get; set; }


        /// <summary>
        /// 优惠总额=商家优惠+平台优惠
        /// </summary>
        public int OrderDiscountMoney { get; set; }


        /// <summary>
        /// 运费总金额,包含基础费+距离阶梯费
        /// </summary>
        public int OrderFreightMoney { get; set; }

        /// <summary>
        /// 基础费用多新单模式下为 基础运费
        /// </summary>
        public int OrderBaseFreightMoney { get; set; }

        /// <summary>
        /// 同城配送运费金额
        /// </summary>
        public int LocalDeliveryMoney { get; set; }

        /// <summary>
        /// 商家承担的较远运费部分
        /// </summary>
        public int MerchantPaymentDistanceFreightMoney { get; set; }

        /// <summary>
        /// 商家实得运费=（运费总金额- 包含基础费+距离阶梯费 ）商家承担的这部分费用用发送POP结款的操作设置 返回为
        /// </summary>
        public int OrderReceivableFreight { get; set; }

        /// <summary>
        /// 距离阶梯费
        /// </summary>
        public int OrderDistanceStepFreight { get; set; }

        /// <summary>
        /// 京东积分
        /// </summary>
        public int PlatformPointsDeductionMoney { get; set; }


        /// <summary>
        /// 买家应付金额
        /// </summary>
        public int OrderBuyerPayableMoney { get; set; }




        /// <summary>
        /// 套餐订单，让商家明细统计"打包费"的时候知道哪一部分是"打包费"
        /// </summary>
        public int PackagingMoney { get; set; }


        /// <summary>
        /// Int like the other amounts.
        /// </summary>
        public int Tips { get; set; }


        /// <summary>
        /// 存在调整单 false : 无调整单, true:存在调整单
        /// </summary>
        public bool AdjustIsExists { get; set; }

        /// <summary>
        /// 调整单ID
        /// </summary>
        public long AdjustId { get; set; }


        /// <summary>
        /// 是否是拼团 true : 是, false:否
        /// </summary>
        public bool IsGroupon { get; set; }


        /// <summary>
        /// 坐标系名
        /// 1：wgs84，2：gcj02，3：bd09
        /// </summary>
        public int BuyerCoordType { get; set; }

        /// <summary>
        /// 配送经度/纬度
        /// </summary>
        public double BuyerLng { get; set; }

        /// <summary>
        /// 配送经度/纬度
        /// </summary>
        public double BuyerLat { get; set; }

        /// <summary>
        /// 配送站市级编码
        /// </summary>
        public string BuyerCity { get; set; }


        /// <summary>
        /// 配送站市级名称
        /// </summary>
        public string BuyerCityName { get; set; }


        /// <summary>
        /// 配送站国家级编码
        /// </summary>
        public string BuyerCountry { get; set; }


        /// <summary>
        /// 配送站国家级名称
        /// </summary>
        public string BuyerCountryName { get; set; }


        /// <summary>
        /// 配送备注
        /// </summary>
        public string OrderBuyerRemark { get; set; }


        /// <summary>
        /// Free-form tag string, not parsed.
        /// </summary>
        public string BusinessTag { get; set; }

        /// <summary>
        /// 采集设备ID
        /// </summary>
        public string EquipmentId { get; set; }



        /// <summary>
        /// Plain strings and nullable times, filled only when the payload carries them.
        /// </summary>
        public string BuyerPoi { get; set; }

        public string OrdererName { get; set; }

        public string OrdererMobile { get; set; }

        public int OrderNum { get; set; }

        public int UserTip { get; set; }

        public DateTimeOffset? MiddleNumBindingTime { get; set; }

        public DateTimeOffset? DeliverInputTime { get; set; }


        /// <summary>
        /// 业务类型
        /// </summary>
        public int BusinessType { get; set; }

        /// <summary>
        /// 会员卡ID
        /// </summary>
        public string VenderVipCardId { get; set; }


        /// <summary>
        /// 0-全选择该订单协同打印发票 1-默认选择该订单协同打印发票,2-不选择该订单协同打印发票
        /// </summary>
        public int OrderInvoiceOpenMark { get; set; }


        /// <summary>
        /// Raw string; the same name also appears on Product.
        /// </summary>
        public string SpecialServiceTag { get; set; }


        /// <summary>
        /// Both kept as strings, with no numeric conversion applied.
        /// </summary>
        public string SrcOrderType { get; set; }

        public string SrcOrderId { get; set; }


        /// <summary>
        /// 买家昵称
        /// </summary>
        public string BuyerNickName { get; set; }


        /// <summary>
        /// 订单发票信息
        /// </summary>
        public OrderInvoice OrderInvoice { get; set; }


        /// <summary>
        /// 订单商品
        /// </summary>
        public List<Product> Product { get; set; }


        /// <summary>
        /// 优惠详情
        /// </summary>
        public List<Discount> Discount { get; set; }


        /// <summary>
        /// 处方单信息；
        /// </summary>
        public string OrderJdSendpay { get; set; }


        /// <summary>
        /// 配送员电话号码
        /// </summary>
        public string DeliveryManPhone { get; set; }

        /// <summary>
        /// 配送员编码
        /// </summary>
        public string DeliveryManNo { get; set; }

        /// <summary>
        /// 配送员姓名
        /// </summary>
        public string DeliveryManName { get; set; }

        /// <summary>
        /// 商品关联的门店
        /// </summary>
        public string ProduceStationNo { get; set; }

        /// <summary>
        /// 商品关联的门店名称
        /// </summary>
        public string ProduceStationName { get; set; }

        /// <summary>
        /// 揽件时间
        /// </summary>
        public DateTimeOffset? PickTime { get; set; }

        /// <summary>
        /// Nullable, so it stays null when the field is absent.
        /// </summary>
        public DateTimeOffset? OrderPreDeliveryTime { get; set; }


        #endregion
    }

    /// <summary>
    /// Not referenced by JdOrder, which holds the remark as a string.
    /// </summary>
    public class OrderCustomerServiceRemark
    {
        public long ParentId { get; set; }
    }

    /// <summary>
    /// 订单发票信息
    /// </summary>
    public class OrderInvoice
    {
        /// <summary>
        /// Int code; its values are not interpreted here.
        /// </summary>
        public int InvoiceFormType { get; set; }

        /// <summary>
        /// 发票抬头
        /// </summary>
        public string InvoiceTitle { get; set; }

        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string InvoiceDutyNo { get; set; }


        /// <summary>
        /// 电子发票收票人邮箱
        /// </summary>
        public string InvoiceMail { get; set; }


        /// <summary>
        /// 开票金额
        /// </summary>
        public int InvoiceMoney { get; set; }


        /// <summary>
        /// 发票类型 1.普票
        /// </summary>
        public int InvoiceType { get; set; }


        /// <summary>
        /// Kept as a raw string.
        /// </summary>
        public string InvoiceMoneyDetail { get; set; }


        /// <summary>
        /// 注册地址
        /// </summary>
        public string InvoiceAddress { get; set; }


        /// <summary>
        /// 注册电话
        /// </summary>
        public string InvoiceTelNo { get; set; }

        /// <summary>
        /// 开户银行
        /// </summary>
        public string InvoiceBankName { get; set; }


        /// <summary>
        /// 银行账户
        /// </summary>
        public string InvoiceAccountNo { get; set; }


        /// <summary>
        /// 发票内容
        /// </summary>
        public string InvoiceContent { get; set; }

    }

    /// <summary>
    /// 订单商品
    /// </summary>
    public class Product
    {
        /// <summary>
        /// 特藏人显示
        /// </summary>
        public string SkuCostumeProperty { get; set; }

        /// <summary>
        /// 调整单ID
        /// </summary>
        public long AdjustId { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public long SkuId { get; set; }


        /// <summary>
        /// Raw string, matching the order-level field of the same name.
        /// </summary>
        public string SpecialServiceTag { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string SkuName { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string SkuIdIsv { get; set; }

        /// <summary>
        /// 商品京东价
        /// </summary>
        public int SkuJdPrice { get; set; }

        /// <summary>
        /// 商品进价
        /// </summary>
        public int SkuPurchasePrice { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public int SkuCount { get; set; }


        /// <summary>
        /// 调整类型(200010-买家改单，200011-供应商缺货==0是没有订单调整、 大于0是调整过订单修改商品参考相关操作手册)
        /// </summary>
        public int AdjustMode { get; set; }

        /// <summary>
        /// Upc码
        /// </summary>
        public string UpcCode { get; set; }


        /// <summary>
        /// 商品门店价
        /// </summary>
        public int SkuStorePrice { get; set; }


        /// <summary>
        /// 商品成本价
        /// </summary>
        public int SkuCostPrice { get; set; }

        /// <summary>
        /// 填写购销合同的促销类型编号
        /// </summary>
        public int PromotionType { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplyName { get; set; }

        /// <summary>
        /// 商品税率值
        /// </summary>
        public string SkuTaxRate { get; set; }

        /// <summary>
        /// COP活动编号
        /// </summary>
        public long PromotionId { get; set; }

        /// <summary>
        /// 配菜/配料商品与主菜品进行关联
        /// </summary>
        public string RelatedSkus { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public double SkuWeight { get; set; }


        /// <summary>
        /// 饭卡支付合计金额（95原则分账）
        /// </summary>
        public int CanteenMoney { get; set; }

        /// <summary>
        /// Nested object; null when the payload omits it.
        /// </summary>
        public ProductExtendInfoMap ProductExtendInfoMap { get; set; }
    }

    /// <summary>
    /// Both ids are strings, so leading zeros and non-numeric ids survive.
    /// </summary>
    public class ProductExtendInfoMap
    {
        public string SpuId { get; set; }

        public string OutSpuId { get; set; }
    }

    /// <summary>
    /// 订单优惠项
    /// </summary>
    public class Discount
    {
        /// <summary>
        /// 享受优惠的商品ID列表，可能为空，商家优惠的时候有
        /// </summary>
        public string SkuIds { get; set; }

        /// <summary>
        /// 头部优惠类别
        /// 1=商家优惠，2=平台优惠,3=酒水优惠
        /// </summary>
        public int DiscountType { get; set; }

        /// <summary>
        /// 优惠明细类型
        /// 1-单品级优惠（100001-商品级专属活动，100002-商品级通用活动，100003-单品券）
        /// 2-订单级优惠（200001-订单级通用活动）
        /// 3-运费（300001-折扣运费，300002-减免运费，300003-运费券）
        /// 4-组合活动（400001-满赠活动，400002-第2件N折，400003-满减）
        /// 5-分享发券（500001-分享发券）
        /// </summary>
        public int DiscountDetailType { get; set; }

        /// <summary>
        /// 优惠活动编码（非必须，提供更详细的优惠活动编码，此字段为了便于后续对账方便静韵活动的子活动）
        /// </summary>
        public string DiscountCode { get; set; }

        /// <summary>
        /// 优惠名称
        /// </summary>
        public string DiscountName { get; set; }

        /// <summary>
        /// 优惠价格
        /// </summary>
        public int DiscountPrice { get; set; }


        /// <summary>
        /// Raw string, not parsed into a structure.
        /// </summary>
        public string OrderShareRatioData { get; set; }
    }
    /// <summary>
    /// 订单处方信息
    /// </summary>
    public class PrescriptionDTO
    {

        /// <summary>
        /// 用药人姓名
        /// </summary>
        public string UseDrugName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int Sex { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdentityNumber { get; set; }

        /// <summary>
        /// String rather than a date, so no date parsing or validation happens.
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// 购买人手机号
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 健康码地址
        /// </summary>
        public string PicHealthCodeUrl { get; set; }

        /// <summary>
        /// 行程码地址
        /// </summary>
        public string PicTripCodeUrl { get; set; }

        /// <summary>
        /// 核酸检测密接地址
        /// </summary>
        public string PicNucleinTestUrl { get; set; }

        /// <summary>
        /// 图片地址，多个以英文,分割
        /// </summary>
        public string PicUrl { get; set; }


        /// <summary>
        /// 图片地址数组
        /// </summary>
        public List<string> PicUrlList { get; set; }

        /// <summary>
        /// 账期订单标识
        /// </summary>
        public string OrderBizUuid { get; set; }
    }
    /// <summary>
    /// 处方单信息
    /// </summary>
    public class OrderJdSendpay
    {


        /// <summary>
        /// 医保支付金额（医保和自费都有为医保金额）
        /// </summary>
        public int YiBaoPayMoney { get; set; }

        /// <summary>
        /// 自费支付金额（医保和自费都有为自费金额）
        /// </summary>
        public int SelfPayMoney { get; set; }

        /// <summary>
        /// 自提优惠金额（备注：试用于京东医药自提订单）
        /// </summary>
        public int SelfPickDiscountMoney { get; set; }

        /// <summary>
        /// 自提实付（备注：试用于京东医药自提订单）
        /// </summary>
        public int SelfPickPayableMoney { get; set; }
    }



    /// <summary>
    /// 订单礼品卡明细
    /// </summary>
    public class OrderGiftCardDetailDTO
    {
        /// <summary>
        /// 该订单使用的礼品卡金额
        /// </summary>
        public int OrderGiftCardMoney { get; set; }

        /// <summary>
        /// 商品费使用到的礼品卡金额
        /// </summary>
        public int ProductGiftCardMoney { get; set; }
        /// <summary>
        /// 打包费使用到的礼品卡金额
        /// </summary>
        public int PackageGiftCardMoney { get; set; }
        /// <summary>
        /// 餐盒费使用到的礼品卡金额
        /// </summary>
        public int MealBoxGiftCardMoney { get; set; }
        /// <summary>
        /// 基础配送费使用到的礼品卡金额
        /// </summary>
        public int OrderFreightGiftCardMoney { get; set; }
        /// <summary>
        /// 阶梯距离费用使用到的礼品卡金额
        /// </summary>
        public int LadderFreightGiftCardMoney { get; set; }
    }
    /// <summary>
    /// 图文规则返回
    /// </summary>
    public class SnImgRuleDTO
    {
        /// <summary>
        /// 商品id
        /// </summary>
        public long SkuId { get; set; }
        /// <summary>
        /// 异业商品类型ID
        /// </summary>
        public int SnImgRuleCategoryId { get; set; }
        /// <summary>
        /// 异业商品类型编码
        /// </summary>
        public string SnImgRuleCategoryName { get; set; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName { get; set; }
        /// <summary>
        /// 活动类型ID
        /// </summary>
        public int ActivityType { get; set; }
        /// <summary>
        /// 活动类型名称
        /// </summary>
        public string ActivityTypeName { get; set; }
        /// <summary>
        /// 省code
        /// </summary>
        public string ProvinceCode { get; set; }
        /// <summary>
        /// 省名称
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 市code
        /// </summary>
        public string CityCode { get; set; }

        /// <summary>
        /// 市名称
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// 物流要求
        /// </summary>
        public string SendPayKey { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string SendPayVal { get; set; }

        /// <summary>
        /// 平板需要插卡
        /// </summary>
        public int PadNeedCard { get; set; }

        /// <summary>
        /// 是否核验串码
        /// </summary>
        public int CheckSn { get; set; }

        /// <summary>
        /// 流程是否录入串码
        /// </summary>
        public int SnRequired { get; set; }

        /// <summary>
        /// 是否核验图片
        /// </summary>
        public int CheckImg { get; set; }

        /// <summary>
        /// 拍照数量
        /// </summary>
        public int ImgCount { get; set; }

        /// <summary>
        /// 拍照超时天数
        /// </summary>
        public int ImgUploadMaxDelayDays { get; set; }

        /// <summary>
        /// 物流模版id
        /// </summary>
        public string LogisticsRuleTemplateId { get; set; }
        /// <summary>
        /// 拍照规则
        /// </summary>
        public List<ImgRuleInfo> ImgRuleInfo { get; set; }
    }
    /// <summary>
    /// 图文规则
    /// </summary>
    public class ImgRuleInfo
    {
        /// <summary>
        /// 图像类型
        /// </summary>
        public int ImgType { get; set; }
        /// <summary>
        /// 图像类型名称
        /// </summary>
        public string ImgTypeName { get; set; }
        /// <summary>
        /// 规则类型
        /// </summary>
        public int RuleType { get; set; }
        /// <summary>
        /// 规则类型名称
        /// </summary>
        public string RuleTypeName { get; set; }

        /// <summary>
        /// 要求类型
        /// </summary>
        public int ImgRequirementType { get; set; }

        /// <summary>
        /// 要求类型名称
        /// </summary>
        public string ImgRequirementName { get; set; }

        /// <summary>
        /// 样例
        /// </summary>
        public string ExampleImgUrl { get; set; }

        /// <summary>
        /// 指导文案
        /// </summary>
        public string OperationGuideText { get; set; }

        /// <summary>
        /// 指导url
        /// </summary>
        public string GuideImgUrl { get; set; }

        /// <summary>
        /// 相似度
        /// </summary>
        public int SimilarThreshold { get; set; }

        /// <summary>
        /// 对应类型：10录入类型、11入店单、12离店单、13出发单、14到达单，15退货单；20异业类型、21安装流程图、22异业签收单、23异业其他图
        /// </summary>
        public int TaskType { get; set; }

        /// <summary>
        /// 业务订单编码，用于图片上报业务流程
        /// </summary>
        public string OrderCode { get; set; }

        /// <summary>
        /// 1:无需提取串码 2：需要提取串码
        /// </summary>
        public int CountSn { get; set; }

        /// <summary>
        /// 1不校验串码 2校验串码
        /// </summary>
        public int VerifyDev { get; set; }

        /// <summary>
        /// 1家电 2家具 3手机数码 4男装/女装 5单服饰配件 6内衣配饰 7二手闲置 8医药健康 9Other
        /// </summary>
        public int GoodsType { get; set; }

        /// <summary>
        /// 商品类别 备用字段-商品名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 是否拒识1为拒识，0为不拒识
        /// </summary>
        public int VerifyContent { get; set; }

        /// <summary>
        /// 是否唤醒1为唤醒，0为不唤醒
        /// </summary>
        public int VerifyWake { get; set; }
    }


    /// <summary>
    /// Field names are lower camel case, so they bind to the json keys as written.
    /// </summary>
    public class JdCustomAttr
    {
        public string customAttrName { get; set; }


        public List<string> customAttrValueNameList { get; set; }
    }


}
