/*
 * Computes the cost of assembling an item from its recipe, its quality and its level limit.
 */
using System.Collections.Generic;

/// <summary>
/// 装备相关常用工具
/// </summary>
public class SteinItemGeneral
{
    public SteinItemGeneral()
    { 
    }

    #region 计算融合消耗数值
    /// <summary>
    /// 计算融合消耗数值
    /// </summary>
    /// <param name="assembleTarget"></param>
    /// <returns></returns>
    public static int CalcuAssembleCost(ItemData assembleTarget)
    {
        Dictionary<int, int> assembleList = assembleTarget.GetAssembleInfo();

        // A one-entry recipe whose ingredient is a material item costs 300 per unit, so 4 of a
        // material gives 1200; otherwise the quality table below applies. A null recipe, as a soul
        // stone returns, throws on Count.
        if (assembleList.Count==1) // type=4==materialItem
        {
            // 特殊处理
            foreach (KeyValuePair<int, int> assemble in assembleList)
            {
                ItemData item = ItemDataForm.GetInstance().GetData(assemble.Key);
                if (item.type == (int)ItemBag.ItemType.MaterialItem)
                {
                    return 300 * assemble.Value;
                }
            }

        }

        switch (assembleTarget.quality)
        {
            case (int)ItemBag.ItemQualityType.White:
                return 300;
            case (int)ItemBag.ItemQualityType.Green:
                return 1200;
            case (int)ItemBag.ItemQualityType.Blue:
                return 5000;
            case (int)ItemBag.ItemQualityType.Purple:
                // Purple items cost 18000 up to level limit 70 and 36000 above it. Qualities
                // without a case cost 0.
                if (assembleTarget.levelLimit <= 70)
                {
                    return 18000;
                }
                return 36000;
        }
        return 0;
    }
    #endregion

}
