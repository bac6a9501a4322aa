// Stand-in for NGUI's UIPanel: only fetched to reach its transform and gameObject.
public class UIPanel : UIRect
{
}
