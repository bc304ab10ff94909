using System;
using UnityEngine;
using Framework.Entities;

using Project.Triggers;
using Framework.Extensions;
using Project.Player;

namespace Project.Actors {
	public class DialogSpeaker : CoreBehaviour {

		public string currentLine;

		int currentLineIndex;

		string[] lines;

		public DialogSpeaker () {
		}

		public void AdvanceDialog() {
			currentLineIndex++;
		}

		protected override void InnerAwake () {
			AddActionHandler<DialogTrigger.StartDialogAction>(StartDialog);
		}

		protected override void InnerUpdate () {
			if(lines != null) {
				// E.g. with two lines, the second AdvanceDialog makes the index 2, which ends the
				// dialog.
				if(currentLineIndex >= lines.Length) {
					Announce(new PlayerInput.UnfreezeInputAction());
					lines = null;
					currentLine = string.Empty;
				} else {
					currentLine = lines[currentLineIndex];
				}
			}
		}

		void StartDialog(DialogTrigger.StartDialogAction action) {
			Debug.Log ("Load: " + action.resourceName);
			TextAsset textAsset = Resources.Load(action.resourceName) as TextAsset;

			if(textAsset != null) {
				Debug.Log ("File found");

				lines = textAsset.text.Split ('\n');

				if(lines.Length == 0) {
					lines = null;
				} else {
					Announce (new PlayerInput.FreezeInputAction ());
					currentLineIndex = 0;
				}
			}
		}

		public class AdvanceDialogAction : CoreAction {
			public AdvanceDialogAction () {
			}
		}
	}
}
