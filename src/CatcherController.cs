/*
 * Moves a catcher along one of four screen edges with the mouse and counts down a score as it
 * catches "Orb" objects. The score lives only in the Score text label, which starts at 30 and is
 * parsed back to an integer each frame and on each hit. Each catch lowers the score and raises
 * BlobController's spawn interval and size values. When the score or the static width reaches
 * zero, the round resets and the control and result UI appear; pressing Space hides them and turns
 * spawning back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatcherController : MonoBehaviour {
    public GameObject resultui;
    public GameObject controlui;
    private float loc;
    public Text scoreGT;
    /// <summary>
    /// Static, so code outside this class can change it. Update applies it as the Y scale each
    /// frame and ends the round at zero or below.
    /// </summary>
    public static float width;

    void Start()
    {
        loc = 1;
        GameObject scoreGO = GameObject.Find("Score");
        scoreGT = scoreGO.GetComponent<Text>();
        // The label must hold an integer, because int.Parse reads it back.
        this.scoreGT.text = "30";
        width = 4;
    }

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            width = 4;
            BlobController.spawnon = true;
            controlui.SetActive(false);
            resultui.SetActive(false);
        }

        // Only a score of zero writes the win message. A round ended by width shows the result
        // text unchanged. Both cases restore the starting values and stop spawning.
        if(width <= 0 || int.Parse(scoreGT.text) <= 0)
        {
            if(int.Parse(scoreGT.text) <= 0)
            {
                resultui.GetComponent<Text>().text = "You defeated the Nemesis! Congratulations!";
            }
            this.scoreGT.text = "30";
            width = 4;
            BlobController.spawnon = false;
            BlobController.sizeincrease = 0;
            BlobController.timeinterval = 1.3f;
            controlui.SetActive(true);
            resultui.SetActive(true);
        }

        this.transform.localScale = new Vector3(.5f, width, .5f);

        // S and W place the catcher at the bottom or top, rotated 90 degrees so its length runs
        // along X. A and D use the sides with no rotation.
        if (Input.GetKeyDown(KeyCode.S))
        {
            loc = 1;
            this.transform.position = new Vector3(0, -9);
            this.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            loc = 2;
            this.transform.position = new Vector3(-9, 0);
            this.transform.rotation = Quaternion.identity;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            loc = 3;
            this.transform.position = new Vector3(0, 9);
            this.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            loc = 4;
            this.transform.position = new Vector3(9, 0);
            this.transform.rotation = Quaternion.identity;
        }

        if(loc == 1 || loc == 3)
        {
            Vector3 mousePos2D = Input.mousePosition;

            // Passing the camera's distance as z makes ScreenToWorldPoint return a point on the z
            // = 0 plane.
            mousePos2D.z = -Camera.main.transform.position.z;

            Vector3 mousePos3D = Camera.main.ScreenToWorldPoint(mousePos2D);
            transform.position = new Vector3(mousePos3D.x, this.transform.position.y, this.transform.position.z);

            if (transform.position.x > 6.8)
            {
                // The two-argument Vector3 also resets z to 0.
                transform.position = new Vector3(6.8f, transform.position.y);
            }
            if (transform.position.x < -6.8)
            {
                transform.position = new Vector3(-6.8f, transform.position.y);
            }
        }

        if(loc == 2 || loc == 4)
        {
            Vector3 mousePos2D = Input.mousePosition;

            mousePos2D.z = -Camera.main.transform.position.z;

            Vector3 mousePos3D = Camera.main.ScreenToWorldPoint(mousePos2D);
            transform.position = new Vector3(this.transform.position.x, mousePos3D.y, this.transform.position.z);

            if (transform.position.y > 6.8)
            {
                transform.position = new Vector3(transform.position.x, 6.8f);
            }
            if (transform.position.y < -6.8)
            {
                transform.position = new Vector3(transform.position.x,-6.8f);
            }
        }
	}

    void OnCollisionEnter(Collision coll)
    {
        GameObject hit = coll.gameObject;
        System.Console.WriteLine(hit.tag);
        // For example, the first catch takes the score from 30 to 29, timeinterval from 1.3 to
        // 2.3, and sizeincrease from 0 to 0.4.
        if(hit.tag == "Orb")
        {
            Destroy(hit);
            int newScore = int.Parse(scoreGT.text);
            newScore = newScore - 1;
            this.scoreGT.text = newScore.ToString();
            BlobController.timeinterval = BlobController.timeinterval + 1.0f;
            BlobController.sizeincrease = BlobController.sizeincrease + .4f;
        }
    }
}
