/*
 * Plays a randomly weighted voice clip from a named category by spawning a mouth object under this
 * one, and switches the face to that clip's expression. Awake maps category names to array
 * indices, and Speak ignores unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Voices/Play Voice Effects")]
public class PlayVoiceEffects : MonoBehaviour
{
    [System.Serializable]
    public class ClipChance
    {
        public AudioClip clip;
        public float chance = 1.0f;
        public string facialExpression = string.Empty;
    }

    [System.Serializable]
    public class Category
    {
        public string name = string.Empty;
        public ClipChance[] pool;
    }

    public GameObject mouthPrefab;
    public Category[] categories;
    Dictionary<string, int> lookup = new Dictionary<string,int>();

    public void Awake()
    {
        // Dictionary.Add throws on a repeated category name.
        for( int i = 0; i < categories.Length; ++i )
            lookup.Add(categories[i].name, i);
    }

    public void Speak(string categoryName)
    {
        int index = -1;
        if (lookup.TryGetValue(categoryName, out index))
        {
            Category category = categories[index];

            float total = 0.0f;
            for (int j = 0; j < category.pool.Length; ++j)
                total += category.pool[j].chance;

            // Picks by cumulative chance: with chances 1 and 3 the total is 4, and a roll of 2.5
            // passes the first entry (1) and selects the second (4). An empty pool plays nothing.
            float roll = UnityEngine.Random.Range(0.0f, total);

            total = 0.0f;
            for (int j = 0; j < category.pool.Length; ++j)
            {
                total += category.pool[j].chance;
                if (total >= roll)
                {
                    GameObject mouth = Instantiate(mouthPrefab, transform.position, transform.rotation) as GameObject;
                    mouth.transform.parent = transform;
                    Mouth mo = mouth.GetComponent<Mouth>();
                    mo.clip = category.pool[j].clip;
                    mo.Open();

                    FacialExpressions.Instance.Play(category.pool[j].facialExpression);
                    break;
                }
            }
        }
    }
}
