/*
 * Serializable record pairing an achievement id, fixed at construction, with an obtained flag that
 * stays writable through Obtained; both private fields are marked for Unity serialization.
 */
using UnityEngine;
using System;

[System.Serializable]
public  class AchievementInfo
{
    [SerializeField]
    private string id;
    [SerializeField]
    private bool obtained;
   
    public AchievementInfo(string id, bool obtained)
    {
        this.id = id;
        this.obtained = obtained;
    }

    public string Id
    {
        get
        {
            return id;
        }
    }

    public bool Obtained
    {
        get
        {
            return obtained;
        }
        set
        {
            obtained = value;
        }
    }
}
