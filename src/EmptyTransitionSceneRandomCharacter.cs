/*
 * Switches off every listed object, then turns at most one back on, chosen at random and weighted
 * by its chance value.
 */
using UnityEngine;

public class EmptyTransitionSceneRandomCharacter : MonoBehaviour {

    [System.Serializable]
    public class RandomChoiceData {
        public GameObject elementToActivate;
        [Range(0, 100)]
        public float ChanceToActivate;
    }

    public System.Collections.Generic.List<RandomChoiceData> ProbaArray;

    void Start() {
        float totalProba = 0;
        foreach (RandomChoiceData data in ProbaArray) {
            data.elementToActivate.SetActive(false);
            totalProba += data.ChanceToActivate;
        }

        // The roll falls in [0, total]. A roll equal to the total is nudged down so it lands
        // inside the last entry's range. For weights 20, 30, 50 and a roll of 45: 45 ≥ 20 leaves
        // 25, and 25 < 30 picks the second entry. A total of 0 activates nothing.
        float diceRoll = Random.value * totalProba;
        if (diceRoll == totalProba) diceRoll -= 0.1f;
        foreach(RandomChoiceData data in ProbaArray) {
            if(diceRoll < data.ChanceToActivate) {
                data.elementToActivate.SetActive(true);
                break;
            }
            else diceRoll -= data.ChanceToActivate;
        }
    }

}
