using Framework.Entities;

namespace Project.Player {
	/// <summary>
	/// Base for components that answer a played song.
	/// </summary>
	public class SongResponder : CoreBehaviour {
	}
}
