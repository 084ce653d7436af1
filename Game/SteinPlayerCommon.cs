/// <summary>
/// Shared player constants for skill points and energy, plus static handlers that open the VIP,
/// recharge, energy-purchase and coin-purchase screens; every handler ignores its object argument.
/// </summary>
public class SteinPlayerCommon
{
	public const int SKILL_POINT_RECOVER_TIME = 5;
	public const int ENERGY_RECOVER_TIME = 6;
	public const int MAX_ENERGY = 100;
	public const int MAX_SKILL_POINT = 10;
	public const int DEFAULT_SKILL_POINT_RECOVERY_INTERVAL = 300000;
	public const int DEFAULT_ENERGY_RECOVERY_INTERVAL = 300000;

	public static void OnShowVIP (object obj)
	{
		SteinModuleManager.GetInstance ().CallModule (new UIControlCommand (UIControlCommand.UICommand.Open, SteinModuleId.VIP, 0, null, null));
	}

	public static void OnShowRechargeUI (object obj)
	{
		SteinModuleManager.GetInstance ().CallModule (new UIControlCommand (UIControlCommand.UICommand.Open, SteinModuleId.VIP, 2, null, null));
	}

	public static void OnShowBoughtEnergyUI (object obj)
	{
		SteinModuleManager.GetInstance ().CallModule (new UIControlCommand (UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, 2, null, null));
	}

	public static void OnShowBoughtCoinUI (object obj)
	{
		// The level 12 appears both as the gate and as the value formatted into text 215, so
		// changing one means changing both; below that level an alert is shown instead of the
		// screen.
		if (GameRolePlayer.GetInstance ().level < 12) {
			AlertHelper.ShowTextAlert (string.Format (ManualLangCommon.GetString (215), 12), 1.0f);
		} else {
			SteinModuleManager.GetInstance ().CallModule (new UIControlCommand (UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, 3, null, null));
		}
	}
}
