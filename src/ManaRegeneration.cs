/*
 * Adds totalMana to an actor at a steady rate over duration seconds, then reports its removal to
 * the actor and destroys itself.
 */
using UnityEngine;

public class ManaRegeneration : MonoBehaviour
{
    [SerializeField]
    private float totalMana;
    [SerializeField]
    private float duration;
    [SerializeField]
    private Actor actor;


    private float manaPerSecond = 0;
    private float curDuration = 0;


    public void SetValues(float totalMana, float duration, Actor actor)
    {
        this.totalMana = totalMana;
        this.duration = duration;
        this.actor = actor;

        manaPerSecond = this.totalMana / duration;
    }

    // Use this for initialization
    void Start ()
    {
        curDuration = 0;

        actor.OnManaRegenerationAdded(this);
        // Recomputed so that values set only in the Inspector also give a rate.
        manaPerSecond = totalMana / duration;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (actor)
        {
            curDuration += Time.deltaTime;

            if (curDuration > duration)
            {
                actor.OnManaRegenerationRemoved(this);
                Destroy(this);
            }

            // Mana is added only while the actor is not full, and time spent full is not made up.
            // At 5 per second and 60 frames, each frame adds about 0.083.
            if (!actor.HasFullMana)
            {
                actor.ChangeMana(manaPerSecond * Time.deltaTime);
            }
        }
    }
}
