/*
 * Holds the saveable state of one barricade: its size, its mode and its left and right sentries.
 * From fixed per-size and per-sentry values it derives the barricade's scrap cost and the
 * multipliers it contributes. Instances are serialized whole, so these fields are what gets
 * stored.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Barricade 
{

	public enum BarricadeMode 
	{
		NONE, OFFENSIVE, DEFENSIVE
	}

	public enum BarricadeType 
	{
		NONE, SMALL, MEDIUM, LARGE
	}

	/* Cost */
	public static readonly int SCRAP_COST_SMALL = 10;
	public static readonly int SCRAP_COST_MEDIUM = 20;
	public static readonly int SCRAP_COST_LARGE = 30;
	public static readonly int SCRAP_COST_SENTRY_DEFENSIVE = 5;
	public static readonly int SCRAP_COST_SENTRY_OFFENSIVE = 5;

	/* Values */ 
	public static readonly float SUBTRACTION_MULTIPLIER_SMALL = 0.2f;
	public static readonly float SUBTRACTION_MULTIPLIER_MEDIUM = 0.4f;
	public static readonly float SUBTRACTION_MULTIPLIER_LARGE = 0.6f;
	public static readonly float SUBTRACTION_SENTRY_MULTIPLIER = 0.1f;

    //An ID of "undefined" will cause a error message to appear when Loading and Saving
    public string id = "undefined";
	public BarricadeMode mode;
	public BarricadeType type;
	public bool sentryLeft;
	public bool sentryRight;

    /// <summary>
    /// Adds the size cost to 5 per sentry, but sentries count only in OFFENSIVE or DEFENSIVE mode.
    /// For example, MEDIUM and DEFENSIVE with both sentries gives 20 + 5 + 5 = 30, while mode NONE
    /// with both sentries gives just the size cost.
    /// </summary>
    public int getScrapCost()
    {
        int cost = 0;	
		if (type == BarricadeType.SMALL) 
		{
			cost += SCRAP_COST_SMALL;
		}
		if (type == BarricadeType.MEDIUM) 
		{
			cost += SCRAP_COST_MEDIUM;
		}
		if (type == BarricadeType.LARGE) 
		{
			cost += SCRAP_COST_LARGE;
		}
		if (sentryLeft == true && mode == BarricadeMode.DEFENSIVE) 
		{
			cost += SCRAP_COST_SENTRY_DEFENSIVE;
		}
		if (sentryRight == true && mode == BarricadeMode.DEFENSIVE) 
		{
			cost += SCRAP_COST_SENTRY_DEFENSIVE;
		}
		if (sentryLeft == true && mode == BarricadeMode.OFFENSIVE) 
		{
			cost += SCRAP_COST_SENTRY_OFFENSIVE;
		}
		if (sentryRight == true && mode == BarricadeMode.OFFENSIVE) 
		{
			cost += SCRAP_COST_SENTRY_OFFENSIVE;
		}	
		return cost;
    }

	/// <summary>
	/// Price of one sentry in the current mode, or 0 when mode is NONE.
	/// </summary>
	public int getSentrySingleCost()
	{
		if (mode == BarricadeMode.OFFENSIVE)
		{
			return SCRAP_COST_SENTRY_OFFENSIVE;
		}
		else if (mode == BarricadeMode.DEFENSIVE)
		{
			return SCRAP_COST_SENTRY_DEFENSIVE;
		}
		else
		{
			return 0;
		}
	}

	public override string ToString ()
	{
		return "Barricade: " +
				"mode=" + mode +
				", type=" + type +
				", sentryLeft=" + sentryLeft +
				", sentryRight=" + sentryRight;
	}
    
    /// <summary>
    /// Gives 0.2, 0.4 or 0.6 by size, and 0 for NONE.
    /// </summary>
    public float getSubtractionMultiplier()
	{
		if (type == BarricadeType.SMALL) 
		{
			return SUBTRACTION_MULTIPLIER_SMALL;
		}
		else if (type == BarricadeType.MEDIUM) 
		{
			return SUBTRACTION_MULTIPLIER_MEDIUM;
		}
		else if (type == BarricadeType.LARGE) 
		{
			return SUBTRACTION_MULTIPLIER_LARGE;
		} 
		else
		{
			return 0.0f;
		}
	}

	/// <summary>
	/// Unlike the cost, this ignores mode and type. Each sentry flag adds 0.1, so both sides give
	/// 0.2 even on an unbuilt barricade.
	/// </summary>
	public float getSentrySubtractionMultiplier()
	{
		float subtraction = 0.0f;
		if (sentryLeft == true) 
		{
			subtraction += SUBTRACTION_SENTRY_MULTIPLIER; 
		}
		if (sentryRight == true) 
		{
			subtraction += SUBTRACTION_SENTRY_MULTIPLIER;	
		}
		return subtraction;
	}
	
	/// <summary>
	/// Resets to an unbuilt barricade but keeps id, so the cleared state still saves under the same
	/// key.
	/// </summary>
	public void clear()
	{
		this.type = BarricadeType.NONE;
		this.mode = BarricadeMode.NONE;
		this.sentryLeft = this.sentryRight = false;
	}
}
