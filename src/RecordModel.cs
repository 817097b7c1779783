/*
 * Stores player records through SaveWrapper. It raises a saved best value when the new one beats
 * it, and it bumps a collection counter keyed by a sprite name.
 */
using UnityEngine;

public class RecordModel : Tack.SingletonMonoBehaviour<RecordModel>
{
    public readonly int MIN_VAL = 0;
    public readonly int MAX_VAL = 99999999;

    //現在の記録が最高記録よりもいいものだなら現在の更新します。
    public bool updateMaxLevelRecord(string key, int current_val)
    {
        int saved_val = SaveWrapper.getInt(key);
        // Only a strictly greater value counts, so a tie returns false and writes nothing.
        if (current_val > saved_val)
        {
            SaveWrapper.setInt(key, current_val);
            return true;
        }
        return false;
    }

    public void incrementCollectionCount(Transform t)
    {
        var key = t.Find("Icon").transform.GetComponent<SpriteRenderer>().sprite.name;
        SaveWrapper.incrementInt(KeyDefine.COLLECTION_COUNT_ID_ + key);
    }
}
