/*
 * Builds ball paths as lists of points. CalculateTrajectory samples a projectile arc under
 * Physics.gravity from start to end, then bends it with a curve that lifts the middle. The flight
 * time is the horizontal distance divided by speed, and the launch velocity is chosen so that the
 * arc lands on endPoint at that time. CalculateTrajectoryPosition reads a point on the finished
 * list by linear interpolation over time.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryManager
{
    public static void CalculateTrajectory(List<Vector3> points, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        CalculateGravityTrajectory(points, startPoint, endPoint, speed);

        // Offset keys sit at the start, middle and end. Only the middle vertical key is nonzero,
        // and it is scaled by 15, so the midpoint rises up to 15 units while the end points stay
        // on the start and end.
        var offsets = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0, 0) };

        ApplyTrajectoryOffsetCurved(points, offsets, 15f);
    }

    public static void ApplyTrajectoryOffsetCurved(List<Vector3> points, Vector2[] offsets, float xMultiplier)
    {
        // offsetDir is horizontal and perpendicular to the flattened start-to-end direction.
        // offsets.x moves points sideways along it, and offsets.y moves them straight up.
        var heightDir = points[points.Count - 1] - points[0];
        heightDir.y = 0;
        heightDir.Normalize();
        var offsetDir = Vector3.Cross(heightDir, Vector3.up);
        offsetDir.Normalize();

        var xCurve = new AnimationCurve();
        var yCurve = new AnimationCurve();

        for (int i = 0; i < offsets.Length; i++)
        {
            // Keys sit at evenly spaced times from 0 to 1; three offsets give keys at 0, 0.5 and
            // 1.
            xCurve.AddKey(i / (offsets.Length - 1f), offsets[i].x * xMultiplier);
            yCurve.AddKey(i / (offsets.Length - 1f), offsets[i].y * xMultiplier);
        }

        for (int i = 0; i < points.Count; i++)
        {
            // Each point's index maps onto the same 0 to 1 range, so the first and last points
            // receive the first and last offsets.
            float normalizedTime = i / (points.Count - 1f);

            points[i] = points[i] + offsetDir * xCurve.Evaluate(normalizedTime);
            points [i] = points [i] + Vector3.up * yCurve.Evaluate (normalizedTime);
        }
    }

    public static void CalculateGravityTrajectory(List<Vector3> points, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        // 计算总时间
        float totalTime = CalculateTotalTime(startPoint, endPoint, speed);

        // 计算速度
        Vector3 velocity = CalculateVelocity(startPoint, endPoint, speed);

        // The arc always has 30 points.
        CalculateGravityTrajectoryVelocity(points, startPoint, velocity, totalTime, 30);
    }

    public static void CalculateGravityTrajectoryVelocity(List<Vector3> points, Vector3 startPoint, Vector3 velocity, float totalTime, int pointsCount)
    {
        points.Clear();
        // 计算每个点
        float normalizedLengthFactor = 1f / (pointsCount - 1);
        for (int i = 0; i < pointsCount; i++)
        {
            // t runs from 0 to totalTime in equal steps, each totalTime/29 for 30 points. Height
            // follows y0 + vy·t + ½·g·t², where gravity's y is negative.
            float t = totalTime * i * normalizedLengthFactor;
            float x = startPoint.x + velocity.x * t;
            float z = startPoint.z + velocity.z * t;
            float y = startPoint.y + velocity.y * t + 0.5f * Physics.gravity.y * t * t;
            points.Add(new Vector3(x, y, z));
        }
    }

    public static Vector3 CalculateTrajectoryPosition(List<Vector3> trajectory, float duration, float time)
    {
        // Times at or past duration return the last point, which also keeps index + 1 in range
        // below.
        if (time >= duration)
        {
            time = duration;
            return trajectory[trajectory.Count - 1];
        }
        // Example: 30 points, duration 1 and time 0.5 give position 14.5, an even blend of points
        // 14 and 15.
        float normalizedTime = (time / duration) * (trajectory.Count - 1);
        int index = Mathf.FloorToInt(normalizedTime);
        float t = normalizedTime - index;
        return Vector3.Lerp(trajectory[index], trajectory[index + 1], t);
    }

    // 计算初速度
    public static Vector3 CalculateVelocity(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float dx = endPoint.x - startPoint.x;
        float dz = endPoint.z - startPoint.z;
        float dy = endPoint.y - startPoint.y;

        float totalTime = CalculateTotalTime(startPoint, endPoint, speed);

        // Solves dy = vy·T + ½·g·T² for vy, so the arc reaches endPoint's height exactly at T.
        // Example: dy 0, T 1 and g −9.81 give vy 4.905.
        float vy = (dy - 0.5f * Physics.gravity.y * totalTime * totalTime) / totalTime;

        return new Vector3(dx / totalTime, vy, dz / totalTime);
    }

    public static float CalculateTotalTime(Vector3 startPoint, Vector3 endPoint, float speed)
    {
        float dx = endPoint.x - startPoint.x;
        float dz = endPoint.z - startPoint.z;

        // Only horizontal distance sets the time, so speed acts as horizontal speed and height
        // difference does not affect it.
        float distance = Mathf.Sqrt(dx * dx + dz * dz);

        // 计算总时间
        return distance / speed;
    }


}
