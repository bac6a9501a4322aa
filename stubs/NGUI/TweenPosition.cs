// Stand-in for NGUI's TweenPosition: the position tween is not simulated.
public class TweenPosition : UITweener
{
}
