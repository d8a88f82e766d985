/*
 * Saved progress record, converted to and from JSON with JsonUtility.
 */
using UnityEngine;

public class UserInfo
{
    public int stage;
    public int level;
    public int indexImage;

    /// <summary>
    /// A new player starts at stage 1, level 1 and image 0; the stage and level numbers are
    /// 1-based.
    /// </summary>
    public UserInfo()
    {
        this.stage = 1;
        this.level = 1;
        this.indexImage = 0;
    }
    
    public static UserInfo CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<UserInfo>(jsonString);
    }
}
