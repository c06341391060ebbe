/*
 * Base for levels that end in a loss once a time limit, given in seconds, runs out.
 */
using UnityEngine;
using System;

public abstract class TimeLimitedLevel : Level
{
    // in seconds
    public int      m_timeLimit;

    protected TimeLimitedLevel()
    {

    }

    public override void Initialize()
    {
        base.Initialize();

        if (m_timeLimit <= 0)
         {
             throw new ArgumentException("'Time Limit' of level <= 0");
         }
    }

    protected override GameResult EvaluateGameResult()
    {
        if( GameTime <= 0 )
        {
            return GameResult.Lose;
        }

        return GameResult.Pending;
    }

    public override float GameTime
    {
        get
        {
            // Remaining time is the limit minus UsedTime, clamped at zero. For example, 60 − 75
            // gives 0, which EvaluateGameResult treats as Lose.
            float time = m_timeLimit - UsedTime;
            return time < 0 ? 0 : time;
        }
    }
}
