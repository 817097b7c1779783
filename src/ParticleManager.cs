/*
 * Plays a confetti burst whose size follows the current score's level. confetti picks a particle
 * cap from the score level, clamps it to MIN_VAL..MAX_VAL and restarts the Confetti object's
 * particle system. Start must have found that system first.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	private ParticleSystem _confetti = null;
    public readonly int MIN_VAL = 0;
    public readonly int MAX_VAL = 5000;

    private CommonClasses common = null;

	void Start ()
	{
		this.common = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses>();
		this._confetti = GameObject.Find ("Confetti").transform.GetComponent<ParticleSystem>();
	}

	public void confetti(int level) {

        int count = 0;

        // The count comes from the score level of current_score. Score level 4 gives a cap of 100,
        // and any level not listed leaves 0, which shows no particles.
        switch (common.score.getScoreLevel (common.score.current_score)) {
        case 6:
            count = 500;
            break;
        case 5:
            count = 250;
            break;
        case 4:
            count = 100;
            break;
        case 3:
            count = 60;
            break;
        case 2:
            count = 20;
            break;
        }

        var m = this._confetti.main;
        m.maxParticles = this._adjustParticleCount (count);
        this._confetti.Play ();
	}

    private int _adjustParticleCount(int val) {

        // Clamps into [MIN_VAL, MAX_VAL]: for example, 6000 becomes 5000 and -3 becomes 0.
        val = Mathf.Min (val, MAX_VAL);
        val = Mathf.Max (val, MIN_VAL);

        return val;
    }
}
