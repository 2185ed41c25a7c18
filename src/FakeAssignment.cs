/*
 * Plays a route on the map with no real call behind it. It picks a random location, makes it a
 * crime with 90% odds, and uses the same travel, blink and arrival timing as Assignment. After
 * arrival, a crime may spawn a reinforcement route to the same place with 10% odds. Its own route
 * turns back only once that reinforcement arrives. IsFinished is true only when no reinforcement
 * is pending and the route is done.
 */
using System;
using UnityEngine;

public class FakeAssignment
{
    bool IsReinforcement;
    bool isCrime;

    Location Location;

    float TravelDuration;
    float executionTimer;

    SingleRoutePlanner routePlanner;

    FakeAssignment reinforcement;

    bool OfficersArrived;

    float TravelTimer;

    public FakeAssignment(bool isReinforcement = false, FakeAssignment assignment = null)
    {
        IsReinforcement = isReinforcement;
        // A reinforcement copies its parent's Location, so the parent must be passed in.
        if (IsReinforcement)
            Location = assignment.Location;
        else
        {
            int index = UnityEngine.Random.Range(0, LocationDatabase.Instance.Items.Length);
            Location = new Location(LocationDatabase.Instance.Items[index]);
        }

        // Random.Range(0, 100) returns 0 to 99, so below 90 means 90% odds; the 10 below means
        // 10%.
        isCrime = (UnityEngine.Random.Range(0, 100) < 90);

        // A new, uninitialized assignment of the matching kind is passed only to obtain a planner
        // from MapRoutePlanner.
        if (IsReinforcement)
            routePlanner = MapRoutePlanner.GetRoutePlanner(new Reinforcement(new Crime()));
        else if (isCrime)
            routePlanner = MapRoutePlanner.GetRoutePlanner(new Crime());
        else
            routePlanner = MapRoutePlanner.GetRoutePlanner(new Investigation());

        routePlanner.SetGoal(Location.Position);
        TravelDuration = routePlanner.TravelDuration;

        routePlanner.Start();
    }

    public bool IsFinished
    {
        get
        {
            return (reinforcement == null && routePlanner.IsFinished);
        }
    }

    public void Update(float deltaTime)
    {
        if (!OfficersArrived)
        {
            TravelTimer += deltaTime;
            routePlanner.OverrideFill(TravelTimer / TravelDuration);

            if (TravelTimer >= TravelDuration)
            {
                TravelTimer = TravelDuration;

                executionTimer += deltaTime;
                routePlanner.Blink();

                if (executionTimer > GameParametersDatabase.Instance.CallExecutionDuration)
                {
                    OfficersArrived = true;

                    // Reinforcements and non-crimes end their route at arrival, and only a crime
                    // may call for backup.
                    if (IsReinforcement || !isCrime)
                    {
                        routePlanner.Finish();
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 100) < 10)
                        {
                            reinforcement = new FakeAssignment(true, this);
                        }
                        else
                        {
                            routePlanner.GoBack();
                        }
                    }
                }
            }
        }
        else
        {
            // After arrival the parent keeps updating its reinforcement, dropping it and reversing
            // its own route once the reinforcement arrives.
            if (reinforcement != null)
            {
                reinforcement.Update(deltaTime);
                if (reinforcement.OfficersArrived)
                {
                    reinforcement = null;
                    routePlanner.GoBack();
                }
            }
        }
    }
}
