// Replaces NGUI: UIScrollBar, a progress bar whose value is a scroll position.
public class UIScrollBar : UIProgressBar
{
}
