/*
 * Flies a particle effect to a target point, with the string mode in flyType choosing the
 * behaviour each frame. StartHintSystem or StartItemFoundSystem sets the mode and target and
 * starts emission, and Update dispatches on the mode. Hint flies in and then orbits the target for
 * six seconds, while item-found stops on arrival. Both then set the mode to "none", stop emission
 * and have ObjectManager pool the object four seconds later.
 */
using UnityEngine;

public class MyFlyParticle : MonoBehaviour
{
    public ParticleSystem particleSys;

    public string flyType = "hint";
    public Vector3 destPosition = Vector3.zero;
    float speed = 700f;
    float rotateStartTime;

    void Start()
    {
        if(particleSys == null) { particleSys = GetComponent<ParticleSystem>(); }
    }

    void Update()
    {
        //process the moving
        if(flyType == "hint")
        {
            ProcessHintSystem();
        }
        else if(flyType == "hintRotate")
        {
            ProcessHintRotateSystem();
        }
        else if(flyType == "itemfound")
        {
            ProcessItemFoundSystem();
        }
        
    }

    public void StartHintSystem(Vector3 destination)
    {
        flyType = "hint";
        destPosition = destination;
        if (particleSys == null) { particleSys = GetComponent<ParticleSystem>(); }
        particleSys.Play();
    }

    public void StartItemFoundSystem(Vector3 destination)
    {
        flyType = "itemfound";
        destPosition = destination;
        if (particleSys == null) { particleSys = GetComponent<ParticleSystem>(); }
        particleSys.Play();
    }


    public void ProcessHintSystem()
    {
        float move_step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destPosition, move_step);
        // Squared distance: 80*80 = 6400, so orbiting starts once within 80 units of the target.
        if (Vector3.SqrMagnitude(transform.position-destPosition) < 80*80)
        {
            flyType = "hintRotate";
            rotateStartTime = Time.time;
        }
    }

    public void ProcessHintRotateSystem()
    {
        //rotate around
        float rotateZDegree = -200 * Time.deltaTime;
        // At -200 degrees per second the six-second orbit turns 1200 degrees, about 3.3 circles.
        transform.RotateAround(destPosition, Vector3.forward, rotateZDegree);

        if (Time.time - rotateStartTime >= 6)
        {
            // "none" matches no branch in Update, so the object stays still until it is pooled.
            flyType = "none";
            transform.eulerAngles = new Vector3(-90, 0, 0);

            if (particleSys == null) { particleSys = GetComponent<ParticleSystem>(); }
            particleSys.Stop();
            ObjectManager.Instance.PushObjectToPool(this.gameObject,4f);
        }
    }

    public void ProcessItemFoundSystem()
    {
        float move_step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, destPosition, move_step);
        // Under 1 squared means within one unit of the target.
        if (Vector3.SqrMagnitude(transform.position - destPosition) < 1)
        {
            flyType = "none";

            if (particleSys == null) { particleSys = GetComponent<ParticleSystem>(); }
            particleSys.Stop();
            ObjectManager.Instance.PushObjectToPool(this.gameObject, 4f);
        }
    }
}
