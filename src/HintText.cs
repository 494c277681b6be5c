/*
 * Each time the object is enabled, it shows one random hint from the shared constants config.
 * Random.Range with ints excludes the upper bound, so the index always stays inside the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintText : MonoBehaviour
{

    void OnEnable()
    {
        string[] hints = GameConstantsConfig.Instance.hints;

        int index = Random.Range(0, hints.Length);

        string text = hints[index];

        GetComponent<Text>().text = text;
    }
}
