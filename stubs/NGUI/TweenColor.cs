// Stand-in for NGUI's TweenColor: the colour tween is not simulated.
public class TweenColor : UITweener
{
}
