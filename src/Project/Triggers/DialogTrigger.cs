/*
 * Declares only a nested action that carries a resource name, set by its constructor.
 */
using Framework.Entities;

namespace Project.Triggers {
	public class DialogTrigger : CoreBehaviour {

		public class StartDialogAction : CoreAction {
			public string resourceName;

			public StartDialogAction (string resourceName) {
				this.resourceName = resourceName;
			}
		}
	}
}
