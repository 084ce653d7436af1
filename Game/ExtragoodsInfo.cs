/*
 * Plain data for one mail attachment: its type code, item ID and count.
 */
using UnityEngine;

public class ExtragoodsInfo
{
    public byte goodsType;
    public int goodsID;
    public int goodsNum;
}
