/*
 * Orders item cells for display, first ascending by Data.type. Within type 0, whose data is
 * treated as ConsumableData, cells go ascending by subType, then all types by descending quality
 * and finally descending goodsId. Two cells with GoodsId -1 compare equal, while a single -1 cell
 * is still compared by its data.
 */
using System.Collections.Generic;

public class GoodsItemCompare : IComparer<ItemCell>
{
    public int Compare(ItemCell cellX, ItemCell cellY)
    {
        if (cellX.GoodsId == -1 && cellY.GoodsId == -1)
        {
            return 0;
        }

        int typeRest = cellX.Data.type - cellY.Data.type;
        //type相同比较颜色:品质降序          
        if (typeRest == 0)
        {
            if (cellX.Data.type == 0)
            {
                ConsumableData cX = cellX.Data as ConsumableData;
                ConsumableData cY = cellY.Data as ConsumableData;

                int subTypeRest = cX.subType - cY.subType;
                if (subTypeRest == 0)
                {
                    // Y minus X gives descending order: quality 5 in X against 3 in Y yields -2,
                    // so X sorts first.
                    int qualityRest = cellY.Data.quality - cellX.Data.quality;
                    if (qualityRest == 0)
                    {
                        return cellY.Data.goodsId - cellX.Data.goodsId;
                    }
                    return qualityRest;
                }
                return subTypeRest;
            }
            else
            {
                int qualityRest = cellY.Data.quality - cellX.Data.quality;
                if (qualityRest == 0)
                {
                    return cellY.Data.goodsId - cellX.Data.goodsId;
                }
                return qualityRest;
            }
        }
        return typeRest;
    }
}
