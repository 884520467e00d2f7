/*
 * Static steering and targeting helpers for actors on a ground plane. The direction helpers
 * subtract two positions, normalize the result and map x and z into a Vector2 with ToVector2,
 * which gives a heading with no height. SeparationOtherDir averages those avoid headings over the
 * actors that GameManager returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class FSMUtils
{
    /// <summary>
    /// 求数组平均值
    /// </summary>
    public static Vector2 AverageDir(Vector2 [] arry)
    {
        // Expects a non-empty array; with zero elements the last step divides zero by zero and
        // gives NaN components.
        Vector2 tmpVec = Vector2.zero;
        for (int i = 0; i < arry.Length; i++)
        {
            tmpVec += arry[i];
        }
        return tmpVec / arry.Length;
    }

    //按照距离求最近的Actor
    public static Actor GetNearestActor(IEnumerable<Actor> actors, Transform target)
    {
      // Sorts the whole sequence by SqrDisTarget in ascending order and takes the first actor. An
      // empty sequence throws, and OrderBy keeps input order for ties.
      return   actors.OrderBy(x=>x.SqrDisTarget(target)).ToList()[0];
    }

    public static Vector3 GetMidShotPos(Actor actor,Ball _Ball)
    {
        float posZ = -30;
        // The actor's x is kept only when it lies strictly inside ±(AimX - 5); otherwise the point
        // is centred at x = 0. z is mirrored by team: with posZ = -30, Player gets sizeY - 30 and
        // the others -sizeY + 30.
        if (actor.transform.localPosition.x < HelpUtil.AimX - 5 && actor.transform.localPosition.x > -HelpUtil.AimX + 5)
        {
            return new Vector3(actor.transform.localPosition.x, 0, actor.teamType == E_TeamType.Player ? HelpUtil.sizeY + posZ : -HelpUtil.sizeY - posZ);
        }
        else
        {
            return new Vector3(0, 0, actor.teamType == E_TeamType.Player ? HelpUtil.sizeY + posZ : -HelpUtil.sizeY - posZ);
        }
    }

    /// <summary>
    /// 求actor 躲避 target 转向方向
    /// </summary>
    public static Vector2 ActorAvoidTarget(Actor actor,Transform target)
    {
        return (actor.transform.position.Flat() - target.transform.position.Flat()).normalized.ToVector2();
    }

    /// <summary>
    /// 求actor 躲避 target 转向方向
    /// </summary>
    public static Vector2 ActorAvoidTarget(Actor actor, Vector3 target)
    {
        return (actor.transform.position.Flat() - target.Flat()).normalized.ToVector2();
    }


    /// <summary>
    /// 求actor 趋近 target 转向方向
    /// </summary>
    public static Vector2 ActorMoveTowardsTarget(Actor actor, Transform target)
    {
        return (target.transform.position.Flat() - actor.transform.position.Flat()).normalized.ToVector2();
    }

    /// <summary>
    /// 求actor 趋近 target 转向方向
    /// </summary>
    public static Vector2 ActorMoveTowardsTarget(Actor actor, Vector3 target)
    {
        return (target.Flat() - actor.transform.position.Flat()).normalized.ToVector2();
    }


    /// <summary>
    /// 求远离附近Actor的平均方向
    /// </summary>
    public static Vector2 SeparationOtherDir(Actor actor)
    {
        Vector2 tmpVec = Vector2.zero;

        List<Actor> tmpList = GameManager.Instance.GetActorByDistance(actor, true, 200);
        for (int i = 0; i < tmpList.Count; i++)
        {
            tmpVec += ActorAvoidTarget(actor, tmpList[i].transform);
        }

        // Guards the division so that no neighbours gives the zero vector. The average is not
        // normalized again, so neighbours on opposite sides cancel out.
        if (tmpList.Count > 0)
        {
            tmpVec /= tmpList.Count;
        }

        return tmpVec;
    }


    public static Vector2 ToVector2(this Vector3 _Origin)
    {
        // Drops the height: x stays x and z becomes y.
        return new Vector2(_Origin.x, _Origin.z);
    }

}
