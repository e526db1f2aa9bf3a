/*
 * Pairs an enemy object with a float distance so that collections of them can be sorted nearest
 * first through IComparable.
 */
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
public class EnemyItem : System.IComparable
{

    public EnemyItem() { }
    public EnemyItem(int _nID, float _fDis, object _EnemyObj)
    {
        this.nID = _nID;
        this.fDis = _fDis;
        this.EnemyObj = _EnemyObj;
    }

    public int nID //做ID使用，无实际意义
    {
        get;
        set;
    }


    public float fDis
    {
        get;
        set;
    }

    public object EnemyObj//敌人对象
    {
        get;
        set;
    }

    /// <summary>
    /// Orders by fDis ascending via float.CompareTo. Anything that is not an EnemyItem, including
    /// null, throws NotImplementedException.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is EnemyItem)
        {
            EnemyItem other = obj as EnemyItem;
            return this.fDis.CompareTo(other.fDis);
        }
        else
            throw new NotImplementedException("obj is not a EnemyItem!");
    }
}
}
