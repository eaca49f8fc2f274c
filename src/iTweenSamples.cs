/*
 * Three small iTween demo behaviours. One ping-pongs its object 2 units along x, one rocks it back
 * and forth about x, and one draws an IMGUI label with a button that opens the iTween site.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour
{
    private void Start()
    {
        iTween.MoveBy(this.gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
    }
}



public class RotateSample : MonoBehaviour
{
    private void Start()
    {
        // RotateBy amounts are fractions of a full turn, so .25 swings through 90 degrees and
        // back.
        iTween.RotateBy(this.gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
    }
}



public class SampleInfo : MonoBehaviour
{
    private void OnGUI()
    {
        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");

        GUILayout.BeginHorizontal();
        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
        if (GUILayout.Button("http://itween.pixelplacement.com"))
        {
            Application.OpenURL("http://itween.pixelplacement.com");
        }
        GUILayout.EndHorizontal();
    }
}
