/*
 * Runs a camera cutscene when an object tagged "Trickster" reaches ReactToCollision. It takes away
 * player control and camera following, then Update switches between HoldCam, which waits out a
 * shot's pause time, and MoveCam, which blends position and orthographic size toward the next
 * target. The final move goes back to the player and its starting zoom, then control is restored.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    public Transform[] target;

    public float[] pauseTime;

    public float[] interpTime;

    public float[] camAngle;

    public bool oneTime = true;

    private bool inUse;

    private bool locked;

    private float startTime;

    private Transform trickster;

    private Transform cam;

    private bool moving;

    private int currentShot;

    private Vector3 startPos;

    private Vector3 endPos;

    private float startSize;

    private float endSize;

    public bool allowLook;

    private void Start()
    {
        this.cam = GameObject.Find("Main Camera").transform;
    }

    private void Update()
    {
        if (!Global.paused && this.inUse)
        {
            if (this.moving)
            {
                this.MoveCam();
                return;
            }
            this.HoldCam();
        }
    }

    private void MoveCam()
    {
        // SetPos has already advanced currentShot, so interpTime[k-1] times the move into shot k.
        // For example, 1.5 s elapsed of a 3 s move gives t = 0.5, halfway between the two
        // positions.
        float t = (Time.time - this.startTime) / this.interpTime[this.currentShot - 1];
        bool end = false;
        if (t >= 1f)
        {
            end = true;
            t = 1f;
        }
        Vector3 pos = Vector3.Lerp(this.startPos, this.endPos, t);
        // Only x and y follow the target; the camera keeps its own depth.
        this.cam.position = new Vector3(pos.x, pos.y, this.cam.position.z);
        this.cam.camera.orthographicSize = Mathf.Lerp(this.startSize, this.endSize, t);
        if (end)
        {
            this.moving = false;
            // Reaching target.Length means the closing move back to the player has just finished.
            if (this.currentShot == this.target.Length)
            {
                this.EndCutscene();
            }
            this.startTime = Time.time;
        }
    }

    private void HoldCam()
    {
        // The pause for the shot currently held, indexed 0 through target.Length-1.
        float t = (Time.time - this.startTime) / this.pauseTime[this.currentShot];
        if (t >= 1f)
        {
            this.SetPos();
            this.moving = true;
            this.startTime = Time.time;
        }
    }

    private void SetPos()
    {
        this.currentShot++;
        // After the last target, the camera heads back to slot 0, which holds the player and the
        // starting zoom.
        if (this.currentShot == this.target.Length)
        {
            this.startPos = this.endPos;
            this.startSize = this.endSize;
            this.endPos = this.target[0].position;
            this.endSize = this.camAngle[0];
            return;
        }
        this.startPos = this.endPos;
        this.startSize = this.endSize;
        this.endPos = this.target[this.currentShot].position;
        this.endSize = this.camAngle[this.currentShot];
    }

    private void EndCutscene()
    {
        this.trickster.GetComponent<CharacterMotor>().canControl = true;
        if (this.oneTime)
        {
            // While locked, ReactToCollision will not start the cutscene again.
            this.locked = true;
        }
        this.cam.GetComponent<Cam>().canFollow = true;
        this.cam.GetComponent<Cam>().canLook = true;
        this.inUse = false;
    }

    public void ReactToCollision(Transform obj)
    {
        if (obj.tag == "Trickster")
        {
            this.trickster = obj;
            if (!this.locked && !this.inUse)
            {
                this.StartCutscene();
            }
        }
    }

    private void StartCutscene()
    {
        this.trickster.GetComponent<CharacterMotor>().canControl = false;
        // Slot 0 is overwritten on every start, so its inspector value is never used.
        this.target[0] = this.trickster;
        this.camAngle[0] = this.cam.camera.orthographicSize;
        this.currentShot = 0;
        this.startTime = Time.time;
        this.moving = false;
        this.inUse = true;
        this.cam.GetComponent<Cam>().canFollow = false;
        if (!this.allowLook)
        {
            this.cam.GetComponent<Cam>().canLook = false;
        }
        // Seeds the end values so the first SetPos begins its move from here.
        this.endSize = this.camAngle[0];
        this.endPos = this.target[0].position;
    }
}
