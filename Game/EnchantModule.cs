/*
 * Registers the enchant screens under the Enchant module ID, mapping two UI IDs to prefab names
 * and view types, with UI caching on. It handles no network messages: OnMessage returns false for
 * each one, and custom commands are ignored.
 */
using UnityEngine;
public class EnchantModule : ASteinUIModuleBase
{

    public class UIID_ENCHANT
    {
        public const int EnchantUI = 0;
        public const int SelectedHeroUI = 1;
    }

    public class EnchantCmd
    {
    }

    public EnchantModule() { }

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.Enchant; }
    }
    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }
    protected override void RegistUIs()
    {
        UIRegist.Add(UIID_ENCHANT.EnchantUI, new UIRegisttryData("enchant_ui", typeof(EnchantUI)));
        UIRegist.Add(UIID_ENCHANT.SelectedHeroUI, new UIRegisttryData("slelecthero_ui", typeof(SelectedHeroUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        bool result = true;
        short command = message.commandId;

        result = false;
        return result;
    }
    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
    }
}
