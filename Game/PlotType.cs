/// <summary>
/// PlotData.plotType: 0 common, 1 elite (ChapterType), 2 and 3 the caves, 4 to 6 the trials
/// (PlotInfoUI picks the trial teams by 4, 5 and 6).
/// </summary>
public enum PlotType : byte
{
    Common = 0,
    NormalPlot = 0,
    Elite = 1,
    Cave_Exp = 2,
    Cave_Gold = 3,
    Trial_Mo_Mian = 4,
    Trial_Wuli_Mian = 5,
    Trial_Female = 6,
}
