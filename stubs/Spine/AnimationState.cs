// Stand-in for the Spine runtime's AnimationState and TrackEntry (Spine); nothing animates here.
namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
    }

    public class AnimationState
    {
        public event TrackEntryDelegate Complete;

        // Stand-in only: the host or a test says that the animation of a track played to its end.
        public void RaiseComplete(TrackEntry trackEntry)
        {
            Complete(trackEntry);
        }
    }
}
