/*
 * A daily event for the mad doctor. It shows a first message once the start day is reached, and
 * from the end day it opens a window asking for bodies. Bodies are employees who are dead but not
 * yet declared dead, and the request needs two men and one woman. Handing them over declares them
 * dead and pays the configured reward.
 */
using System;

[Serializable]
public class MadDoctor
{
    const int numNeededMen = 2;
    const int numNeededWomen = 1;

    public bool ShownFirstMessage { get; set; }
    public bool AskedForBodies { get; set; }

    public void StartTheDay()
    {
        int day = GameManager.State.Day;

        if (day >= GameParametersDatabase.Instance.MadDoctorStartDay && !ShownFirstMessage)
        {
            ShownFirstMessage = true;

            string title = TextDatabase.GetLocalizedText("MadDoctorMessageTitle1");
            string message = TextDatabase.GetLocalizedText("MadDoctorMessageText1");
            string from = TextDatabase.GetLocalizedText("MadDoctorName");

            // The message is scheduled 3 hours into the day. The flag is set before scheduling, so
            // the message is queued only once.
            MessageList.Instance.ScheduleNewMessage(from, title, () =>
                {
                    BaseWindowSingleton<GenericMessageWindow>.Instance.Show(title, from, message, "Messages/MadDoctor", "Sounds/MadDoctor", true);
                }, null, 3f);
        }

        if (day >= GameParametersDatabase.Instance.MadDoctorEndDay && !AskedForBodies)
        {
            // AskedForBodies is set only when the scheduled action runs 15 hours in, not when it
            // is scheduled.
            DayManager.Instance.ScheduleAction(15f, () =>
                {
                    AskedForBodies = true;
                    BaseWindowSingleton<MadDoctorMessageWindow>.Instance.Show(HaveTheBodies, TakeBodies);
                });
        }
    }

    public bool HaveTheBodies
    {
        get
        {
            // Any gender other than Male counts toward the women total. The loop stops early once
            // two men and one woman have been found.
            var dead = GameManager.State.Employees.Employees.FindAll(e => e.IsDead && !e.IsDeclaredDead);
            int menCount = 0;
            int womenCount = 0;

            foreach (var employee in dead)
            {
                if (employee.Gender == GenderTypes.Male)
                {
                    ++menCount;
                }
                else
                {
                    ++womenCount;
                }

                if (menCount >= numNeededMen && womenCount >= numNeededWomen)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public void TakeBodies()
    {
        var dead = GameManager.State.Employees.Employees.FindAll(e => e.IsDead && !e.IsDeclaredDead);
        int menCount = 0;
        int womenCount = 0;

        // At most two men and one woman are declared dead, in list order, and the loop stops once
        // both quotas are met. Any extra bodies stay undeclared.
        foreach (var employee in dead)
        {
            if (employee.Gender == GenderTypes.Male)
            {
                if (menCount < numNeededMen)
                {
                    ++menCount;
                    employee.DeclareDead();
                }
            }
            else
            {
                if (womenCount < numNeededWomen)
                {
                    ++womenCount;
                    employee.DeclareDead();
                }
            }

            if (menCount >= numNeededMen && womenCount >= numNeededWomen)
            {
                break;
            }
        }

        // The reward is paid here, before the window opens, and the window is shown with no
        // callback.
        int reward = GameParametersDatabase.Instance.MadDoctorReward;
        GameManager.State.Jack.Earn(reward);

        string title = TextDatabase.GetLocalizedText("MadDoctorMoneyTitle");
        string text = TextDatabase.GetLocalizedText("MadDoctorMoneyText");
        string from = TextDatabase.GetLocalizedText("MadDoctorName");

        BaseWindowSingleton<MoneyRecievedWindow>.Instance.Show(title, from, text, "Messages/IllegalMoney", reward, "Sounds/Illegal Money", null);
    }
}
