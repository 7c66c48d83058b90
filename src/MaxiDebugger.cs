/*
 * On-screen debug log kept as a lazily created singleton that survives scene loads. MsgOut starts
 * a coroutine that appends text to messageprint and caps the log at 35 lines. OnGUI draws the text
 * each frame along with a button that clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MaxiDebugger : MonoBehaviour
{
		protected static MaxiDebugger Instance = null;
		private GUIStyle myStyle;

		public static MaxiDebugger instance {
				get {
						if (Instance == null) {
								GameObject container = new GameObject ("MaxiDebugger");
								DontDestroyOnLoad (container);
								container.AddComponent<MaxiDebugger> ();
								// Awake runs during AddComponent, so myStyle is ready before
								// Instance is returned.
								Instance = container.GetComponent<MaxiDebugger> ();
						}
			
						return Instance;
				}
		}
	    
		private void Awake ()
		{
				myStyle = new GUIStyle ();
				myStyle.normal.textColor = Color.black;
				myStyle.fixedHeight = Screen.height - 50;
		}
	    
		public void clearMsg()
		{
				messageprint = string.Empty;
		}
		
		private IEnumerator delayMsgOut(object obj)
		{
				int maxlength = 35;
				// The trailing newline is trimmed so the final empty entry is not counted. At 35
				// or more lines the oldest line is dropped and the new one is appended without a
				// trailing newline.
				string[] tmpCheck = messageprint.TrimEnd('\n').Split(System.Environment.NewLine.ToCharArray());
				if (tmpCheck.Length >= maxlength) {
						List<string> tmpstr = new List<string>();
						
						foreach (string str in tmpCheck) {
							tmpstr.Add(str);
						}
						tmpstr.RemoveAt(0);
						
						tmpstr.Add(obj.ToString());
						
						messageprint = string.Empty;
						
						for (int i = 0; i < tmpstr.Count; i++)
						{
						   if (i == (tmpstr.Count - 1))
						   {
						      messageprint += tmpstr[i];
						   }
						   else
						   {
						      messageprint += tmpstr[i] + "\n";
						   }
						}
						
				} else
						messageprint += obj.ToString() + "\n";
			// StartCoroutine runs the body up to this yield at once, so the text changes during
			// the MsgOut call itself.
			yield return new WaitForEndOfFrame();
		}
		
		public void MsgOut (object obj)
		{
				StartCoroutine(delayMsgOut(obj));
		}
		
		private string messageprint = string.Empty;

		private void OnGUI ()
		{
				GUI.Label (new Rect (0, 0, Screen.width - 100, Screen.height), messageprint, myStyle);
				// The button uses fixed pixel coordinates, independent of screen size.
				if (GUI.Button (new Rect (350, 550, 100, 50), "ClrScr")) {
						instance.clearMsg ();
				}
		}

}
