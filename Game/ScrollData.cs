/*
 * Describes a scroll item whose only data is its assembly recipe, kept as an id-to-count map and
 * exchanged as "id,count;" text, plus the assembleToInfoStr text. WritePropertyToMessage sends
 * those two strings in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollData : ItemData
{
    public Dictionary<int, int> assembleByInfo;
    public string assembleByInfoStr
    {
        get
        {
            // Each pair is rendered as "id,count;", leaving a trailing semicolon. A null map gives
            // an empty string.
            string strTmp = string.Empty;

            if (assembleByInfo != null)
            {
                foreach (KeyValuePair<int, int> kv in assembleByInfo)
                {
                    strTmp += string.Format("{0},{1};", kv.Key, kv.Value);
                }
            }

            return strTmp;
        }
        set
        {
            // 不能为空
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // The new map is assigned before parsing, so a throw part way through leaves only the
            // pairs read up to that point.
            assembleByInfo = new Dictionary<int, int>();

            string[] arrAssemble = SteinGeneralUtils.SpliteString(value, ';');

            if (arrAssemble != null)
            {
                foreach (string assemble in arrAssemble)
                {
                    if (string.IsNullOrEmpty(assemble))
                    {
                        continue;
                    }

                    // Unlike the outfit parser, every non-empty piece needs both id and count;
                    // a bare id or a bad number throws out of the setter.
                    string[] idCount = SteinGeneralUtils.SpliteString(assemble, ',');

                    assembleByInfo.Add(int.Parse(idCount[0]), int.Parse(idCount[1]));
                }
            }
        }
    }

    public string assembleToInfoStr { get; set; }

    public override Dictionary<int, int> GetAssembleInfo()
    {
        return assembleByInfo;
    }

    public override void WritePropertyToMessage(MessageBase message)
    {
        message.writeUTF(assembleByInfoStr);
        message.writeUTF(assembleToInfoStr);
    }
}
