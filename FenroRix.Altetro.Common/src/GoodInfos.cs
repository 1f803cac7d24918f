namespace FenroRix.Altetro.Common;

/// <summary>
/// One child item of a set meal.
/// </summary>
public class OrderGoodSetmeal
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

/// <summary>
/// Format and Attribute are the item's spec and attribute texts.
/// </summary>
public class OutOrderGoodInfo
{
    public string Format { get; set; }
    public string Attribute { get; set; }
}

public class GoodMakeupInfo
{
}

public class GoodStockInfo
{
}

public class MallGoodInfo
{
}

public class MallOrderInfo
{
}

public class MallOrderGoodInfo
{
}

public class MallOrderCommentInfo
{
}

public class OutOrderCommentInfo
{
}
