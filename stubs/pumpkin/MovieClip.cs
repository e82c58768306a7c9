// Stand-in for the vector movie-clip renderer plug-in (pumpkin.display): the clip a MovieClipBehaviour shows.
namespace pumpkin.display {
	public class MovieClip : pumpkin.swf.MovieClipPlayer {
	}
}
