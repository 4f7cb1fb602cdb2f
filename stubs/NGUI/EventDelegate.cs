// Stand-in for NGUI's EventDelegate: only its Callback delegate, which the game passes around.
public class EventDelegate
{
    public delegate void Callback();
}
