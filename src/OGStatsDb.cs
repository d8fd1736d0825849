using UnityEngine;
using System;

public class OGStatsDb
{
	// -> CONSTANTS

	const int UnsetDefaultValue = 0;

    // -> NON-SAVED VARIABLES

	#region Last Game Variables
	
	int				lastScore;

	#endregion

    #region High Scores

    public int      lastHighscore;
    public int      secondLastHighscore;

    #endregion

    // True if last game is a new highscore
    public bool     lastIsNewHighscore;

    #region Launch/Action/Return Variables

    // -> SAVED VARIABLES

    #region Date Time Variables

    // the time of the first active
    public DateTime dateTimeFirstActive = DateTime.UtcNow.Date;

    // Cached stat for setting the number of app time in service
    public float    accumAppTimeInSeconds;
    
    // The time of last return
    public DateTime dateTimeLastActive = DateTime.UtcNow.Date;

    #endregion

    #region The Second Launch Variables

    public int      numOfDaysActive;

    #endregion

    #region Call Back Day Variables

    /// <summary>
    /// A value of -1 marks that no callback has been recorded yet.
    /// </summary>
    public long     lastCallbackMinute = -1L;

    public long     lastCallbackSecond = -1L;

    #endregion

    #endregion
    
    // -> ALL Stats between launches

    #region High Score

    #region Add Only

    // Highest Score - KPI
    public int          highscore;

    // The accumulated number of New Highscore
    public int          numOfNewHighscores;

    #endregion

    #endregion

    #region Plays

    #region Add Only

    // The accumulated number of play
    public int          numOfRetries;

    #endregion

    #endregion

    #region Coins

    #region Add Only

    // The amount of accumulated coin earned accumulated
    public int          totalCoinsEarned;

    #endregion

    #endregion

    #region Characters

    #region Bought

    // The accumulated number of character bought
    public int          totalCharactersBuy;

    // The accumulated coins spent for character
    public int          totalCoinsSpent;

    // Last character bought index
    public int          lastCharacterIndexBought;

    // The last coin spent for the character
    public int          lastCoinSpentOnCharacter;

    #endregion

    #region Rewarded

    // The accumulated number of rewarded character
    public int          totalCharactersRewarded;
    
    // The amount of coin earned for the last game
    public int          lastCoinsEarned;

    // The index of the rewarded character
    public int          lastCharacterIndexRewarded;

    // The index of using character
    public int          lastCharacterIndexUsed;

    #endregion

    #endregion

    #region Launch/Return Variables

    #region the First Launch Variables

    // -> SAVED VARIABLES

    // All launches since first launch day
    public int          numOfDaysInstalled;

    #endregion

    #endregion

    // -> PROPERTIES

    #region Last Score

	public int LastScore
    {
		get
		{
            return this.lastScore;
		}

		// Setting the score also updates the recent highscore pair and the new-highscore flag.
		set
		{
            // set The value yourself

            this.lastScore = value;

            // fill the related variables

            if ( value > this.lastHighscore )
            {
                // The old highscore moves to second place before it is replaced.
                this.secondLastHighscore    = this.lastHighscore;
                
                this.lastHighscore          = value;

                this.lastIsNewHighscore     = true;
            }
            else
            {
                this.lastIsNewHighscore     = false;
            }
		}
	}

    #endregion

    #region Highscore

    public int HighscoreRounded
    {
        get
        {
            // Rounds up to the nearest bucket; 37 becomes 40, for example, which keeps the
            // analytics values coarse.
            return OGUtil.RoundUpToNearestNumber(this.highscore,
                new int[] { 5, 10, 20, 30, 40, 50, 100, 200, 500, 1000 });
        }
    }

    #endregion

    #region Num Retries

    /// <summary>
    /// Same bucketing for retries; 60 retries reports as 75.
    /// </summary>
    public int NumOfRetriesRounded
    {
        get
        {
            return OGUtil.RoundUpToNearestNumber(this.numOfRetries,
                    new int[] { 0, 10, 25, 50, 75, 100, 200, 300, 400,
                500, 1000, 5000, 10000 } );
        }
    }

    #endregion

    #region Total Coin Earned

    /// <summary>
    /// Coins use the same buckets as retries.
    /// </summary>
    public int TotalCoinsEarnedRounded
    {
        get
        {
            return OGUtil.RoundUpToNearestNumber(this.totalCoinsEarned,
                 new int[] { 0, 10,25, 50, 75, 100, 200, 300, 400,
                500, 1000, 5000, 10000 } );
        }
    }

    #endregion

    #region AppDays

    /// <summary>
    /// Day buckets; 12 days reports as 15.
    /// </summary>
    public int numOfDaysInstalledRounded
    {
        get
        {
            return OGUtil.RoundUpToNearestNumber( this.numOfDaysInstalled, 
                    new int[] { 0, 1, 3, 5, 10, 15, 20, 25, 30, 60, 90,
                180 } ) ;
        }
    }

    #endregion

    #region Num Of Days Active

    /// <summary>
    /// Uses the same buckets as the days installed.
    /// </summary>
    public int numOfDaysActiveRounded
    {
        get
        {
            return OGUtil.RoundUpToNearestNumber( this.numOfDaysActive, 
                    new int[] { 0, 1, 3, 5, 10, 15, 20, 25, 30, 60, 90,
                180 } ) ;
        }
    }

    #endregion

    #region AppTimeInMinutes

    // From Seconds to Minutes

    public int accumAppTimeInMinutes
    {
        get
        {
            // Whole minutes rounded down; 150 seconds gives 2.
            return Mathf.FloorToInt( this.accumAppTimeInSeconds / 60.0f ) ;
        }
    }

    // From Seconds to Rounded Minutes

    public int accumAppTimeInMinutesRounded
    {
        get
        {
            // 2 minutes reports as 3.
            return OGUtil.RoundUpToNearestNumber( this.accumAppTimeInMinutes,
                new int[] { 0, 1, 3, 5, 10, 20, 30, 60, 120, 300, 600,
                1800 } ) ;
        }
    }

    #endregion
}
