/*
 * Drives the barricade build panel. The player picks an offensive or defensive mode, buys one of
 * three sizes, and toggles left and right sentries, paying from and refunding to the shared
 * Scrap.Instance.scrapAmount. UpdateButtonState must run first with a barricade, because every
 * other method reads that stored reference. Each purchase or toggle changes the barricade and the
 * scrap total, then calls UpdateButtonState to redraw each button's standard, highlighted or
 * disabled object and the cost label. BarricadeHandler.BarricadeCount rises when a barricade gets
 * its first size and falls when a held size is cleared. DonePressed hands control back through a
 * SendMessage callback and saves progress.
 */
using System;
using UnityEngine;

public class BarricadeUI : InstancedMonoBehaviour<BarricadeUI>
{
    public GameObject defensiveStandard;
    public GameObject defensiveHighlight;
    public GameObject offensiveStandard;
    public GameObject offensiveHighlight;
    public GameObject sizeSmallStandard;
    public GameObject sizeSmallHighlight;
    public GameObject sizeSmallDisabled;
    public GameObject sizeMediumStandard;
    public GameObject sizeMediumHighlight;
    public GameObject sizeMediumDisabled;
    public GameObject sizeLargeStandard;
    public GameObject sizeLargeHighlight;
    public GameObject sizeLargeDisabled;
    public GameObject sentryLeftStandard;
    public GameObject sentryLeftHighlight;
    public GameObject sentryLeftDisabled;
    public GameObject sentryRightStandard;
    public GameObject sentryRightHighlight;
    public GameObject sentryRightDisabled;
    public GameObject doneButtonStandard;

    /// <summary>
    /// The barricade being edited. It is set by UpdateButtonState and read without null checks by
    /// every other method, so that call with a barricade must come first.
    /// </summary>
    private Barricade barricade;

    /// <summary>
    /// Receives DoneButtonClicked when the panel closes, and is cleared afterwards so the callback
    /// fires once per opening.
    /// </summary>
    private GameObject callbackMessageObject;

    /// <summary>
    /// Scrap tied up in the current barricade: its size cost plus any sentries. UpdateButtonState
    /// recomputes it and shows it in CostLabel.
    /// </summary>
    private int _scrapSpent;
    public UILabel CostLabel;

    void Start()
    {
        // Registers this panel as the shared instance reached through InstancedMonoBehaviour.
        SetInstance(this);
    }
    /// <summary>
    /// Null arguments keep the stored barricade and callback, so the buy and toggle methods can
    /// call this with no arguments just to redraw.
    /// </summary>
    public void UpdateButtonState(Barricade bcade = null, GameObject callbackMessageObj = null)
    {
        if (bcade != null)
        {
            barricade = bcade;
        }

        if (callbackMessageObj != null)
        {
            callbackMessageObject = callbackMessageObj;
        }

        // 1st Select side
        if (barricade.mode == Barricade.BarricadeMode.NONE)
        {
            // Mode NONE becomes OFFENSIVE here, so after any redraw the barricade always has a
            // mode; ClearSelection relies on this to restore a default.
            barricade.mode = Barricade.BarricadeMode.OFFENSIVE;
        }

        offensiveStandard.SetActive(barricade.mode != Barricade.BarricadeMode.OFFENSIVE);
        offensiveHighlight.SetActive(barricade.mode == Barricade.BarricadeMode.OFFENSIVE);

        defensiveStandard.SetActive(barricade.mode != Barricade.BarricadeMode.DEFENSIVE);
        defensiveHighlight.SetActive(barricade.mode == Barricade.BarricadeMode.DEFENSIVE);

        // Adds back the price of the size already held, giving the scrap the player could spend on
        // a different size. Example: with 20 scrap and MEDIUM held, the budget is 20 plus
        // SCRAP_COST_MEDIUM, so any size costing no more than that shows as standard rather than
        // disabled.
        int _scrapAmount = Scrap.Instance.scrapAmount;
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            _scrapAmount += Barricade.SCRAP_COST_SMALL;
        }
        if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            _scrapAmount += Barricade.SCRAP_COST_MEDIUM;
        }
        if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            _scrapAmount += Barricade.SCRAP_COST_LARGE;
        }

        // 2nd Select size
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            sizeSmallDisabled.SetActive(false);
            sizeSmallStandard.SetActive(false);
            sizeSmallHighlight.SetActive(true);
        }
        else
        {
            sizeSmallDisabled.SetActive(_scrapAmount < Barricade.SCRAP_COST_SMALL);
            sizeSmallStandard.SetActive(_scrapAmount >= Barricade.SCRAP_COST_SMALL);
            sizeSmallHighlight.SetActive(false);
        }

        if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            sizeMediumDisabled.SetActive(false);
            sizeMediumStandard.SetActive(false);
            sizeMediumHighlight.SetActive(true);
        }
        else
        {
            sizeMediumDisabled.SetActive(_scrapAmount < Barricade.SCRAP_COST_MEDIUM);
            sizeMediumStandard.SetActive(_scrapAmount >= Barricade.SCRAP_COST_MEDIUM);
            sizeMediumHighlight.SetActive(false);
        }

        if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            sizeLargeDisabled.SetActive(false);
            sizeLargeStandard.SetActive(false);
            sizeLargeHighlight.SetActive(true);
        }
        else
        {
            sizeLargeDisabled.SetActive(_scrapAmount < Barricade.SCRAP_COST_LARGE);
            sizeLargeStandard.SetActive(_scrapAmount >= Barricade.SCRAP_COST_LARGE);
            sizeLargeHighlight.SetActive(false);
        }
        
        // 3rd Sentries
        sentryLeftDisabled.SetActive(true);
        sentryLeftHighlight.SetActive(false);
        sentryLeftStandard.SetActive(false);
        sentryRightDisabled.SetActive(true);
        sentryRightHighlight.SetActive(false);
        sentryRightStandard.SetActive(false);

        // Every sentry button was just set disabled, and is enabled below only when the sentry for
        // the current mode is unlocked.
        if ((barricade.mode == Barricade.BarricadeMode.DEFENSIVE && BarricadeHandler.isDefensiveSentryUnlocked()) ||
            (barricade.mode == Barricade.BarricadeMode.OFFENSIVE && BarricadeHandler.isOffensiveSentryUnlocked()))
        {
            // Left Sentry
            if (barricade.sentryLeft || ( Scrap.Instance.scrapAmount >= barricade.getSentrySingleCost() && isModeAndTypeChosen()))
            {
                // An owned sentry stays enabled whatever the scrap, so it can be sold back. An
                // unowned one needs the raw current scrap, without the size refund, to cover one
                // sentry cost and a chosen mode and size.
                sentryLeftDisabled.SetActive(false);
                sentryLeftHighlight.SetActive(barricade.sentryLeft);
                sentryLeftStandard.SetActive(!barricade.sentryLeft);
            }

            // Right Sentry
            if (barricade.sentryRight || (Scrap.Instance.scrapAmount >= barricade.getSentrySingleCost() && isModeAndTypeChosen()))
            {
                sentryRightDisabled.SetActive(false);
                sentryRightHighlight.SetActive(barricade.sentryRight);
                sentryRightStandard.SetActive(!barricade.sentryRight);
            }
        }

        // Adding the owned sentry costs turns the budget into current scrap plus everything
        // already paid, so the difference below is the total spent. Example: LARGE held with one
        // sentry gives SCRAP_COST_LARGE plus one sentry cost.
        _scrapAmount += barricade.sentryLeft ? barricade.getSentrySingleCost() : 0;
        _scrapAmount += barricade.sentryRight ? barricade.getSentrySingleCost() : 0;

        _scrapSpent = _scrapAmount - Scrap.Instance.scrapAmount;
        CostLabel.text = _scrapSpent.ToString();
    }

    void Update()
    {
        // An open game menu closes the panel through the same path as the done button.
        if (GameMenu.Instance.AnyMenuDisplayed) { DonePressed(); }
    }

    private bool isModeAndTypeChosen()
    {
        return barricade.mode != Barricade.BarricadeMode.NONE && barricade.type != Barricade.BarricadeType.NONE;
    }
    /// <summary>
    /// Refunds the held size, resets it to NONE and lowers the barricade count.
    /// </summary>
    private void ClearSelectedBarricadeType()
    {
        if (barricade.type == Barricade.BarricadeType.SMALL) {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_SMALL;
        }
        else if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_MEDIUM;
        }
        if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_LARGE;
        }

        barricade.type = Barricade.BarricadeType.NONE;
        BarricadeHandler.BarricadeCount --;
    }
    /// <summary>
    /// Refunds each owned sentry and clears its flag, leaving size and mode as they are.
    /// </summary>
    private void ClearSelectedSentries()
    {
        if (barricade.sentryLeft)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
            barricade.sentryLeft = false;
        }

        if (barricade.sentryRight)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
            barricade.sentryRight = false;
        }
    }
    /// <summary>
    /// Refunds size and sentries and resets the mode. The count is lowered only if a size was held,
    /// matching the increment in the buy methods. The closing redraw turns mode NONE back into
    /// OFFENSIVE.
    /// </summary>
    public void ClearSelection()
    {
        // Barricade Type 
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_SMALL;
        }
        if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_MEDIUM;
        }
        if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_LARGE;
        }
        if (barricade.type != Barricade.BarricadeType.NONE)
        {
            BarricadeHandler.BarricadeCount --;
        }
        barricade.type = Barricade.BarricadeType.NONE;

        // Sentries
        if (barricade.sentryLeft)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
        }
        if (barricade.sentryRight)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
        }
        barricade.sentryLeft = barricade.sentryRight = false;

        // Mode 
        barricade.mode = Barricade.BarricadeMode.NONE;
        _scrapSpent = 0;
        UpdateButtonState();
    }


    public void DonePressed()
    {

        // Acts only while a callback is pending, so further calls after closing do nothing.
        if (callbackMessageObject != null)
        {
            callbackMessageObject.SendMessage("DoneButtonClicked", this);
            callbackMessageObject = null;
            this.gameObject.SetActive(false);
            // SendMessage runs the receiver synchronously, so the save happens after
            // DoneButtonClicked has been handled.
            LevelScript_Chapter4_AdventureMode_Night.SaveProgress();
        }

    }

    /// <summary>
    /// Redraws only on a real change. Owned sentries and the chosen size stay as they are across
    /// the switch.
    /// </summary>
    public void SetAsOffensive()
    {
        if (barricade.mode != Barricade.BarricadeMode.OFFENSIVE)
        {
            barricade.mode = Barricade.BarricadeMode.OFFENSIVE;

            UpdateButtonState();
        }


    }
    public void SetAsDefensive()
    {
        
        if (barricade.mode != Barricade.BarricadeMode.DEFENSIVE)
        {
            barricade.mode = Barricade.BarricadeMode.DEFENSIVE;

            UpdateButtonState();
        }
    }

    public void TryAndBuySmallBarricade()
    {
        if (barricade.type == Barricade.BarricadeType.SMALL) { return; }

        // Refunds a larger held size before checking whether SMALL is affordable. _scrapSpent is
        // lowered here and then rebuilt by UpdateButtonState after a purchase.
        switch (barricade.type)
        {
            case Barricade.BarricadeType.MEDIUM:
                Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_MEDIUM;
                _scrapSpent -= Barricade.SCRAP_COST_MEDIUM;
                break;

            case Barricade.BarricadeType.LARGE:
                Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_LARGE;
                _scrapSpent -= Barricade.SCRAP_COST_LARGE;
                break;
        }

        if (Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_SMALL)
        {
            // The count rises only when a barricade gets its first size; switching between sizes
            // keeps it.
            if (barricade.type == Barricade.BarricadeType.NONE)
            {
                BarricadeHandler.BarricadeCount ++;
            }

            Scrap.Instance.scrapAmount -= Barricade.SCRAP_COST_SMALL;

            barricade.type = Barricade.BarricadeType.SMALL;


            UpdateButtonState();
        }
    }
    public void TryAndBuyMediumBarricade()
    {
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            // A held SMALL is refunded only when refund plus current scrap reaches the MEDIUM
            // cost, so an unaffordable upgrade leaves it in place. Example: small 10, medium 25
            // and scrap 12 give 22, which is under 25, so nothing changes.
            if (Barricade.SCRAP_COST_SMALL + Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_MEDIUM)
            {
                Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_SMALL;
                _scrapSpent -= Barricade.SCRAP_COST_SMALL;
            }
        }
        else if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            // Downgrading from LARGE refunds it without any check.
            Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_LARGE;
            _scrapSpent -= Barricade.SCRAP_COST_LARGE;
        }
        else if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            return;
        }

        if (Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_MEDIUM)
        {
            if (barricade.type == Barricade.BarricadeType.NONE)
            {
                BarricadeHandler.BarricadeCount++;
            }
            Scrap.Instance.scrapAmount -= Barricade.SCRAP_COST_MEDIUM;

            barricade.type = Barricade.BarricadeType.MEDIUM;

            UpdateButtonState();
        }
    }
    public void TryAndBuyLargeBarricade()
    {
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            // Upgrades from SMALL or MEDIUM refund only when the refund plus current scrap covers
            // LARGE.
            if (Barricade.SCRAP_COST_SMALL + Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_LARGE)
            {
                Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_SMALL;
                _scrapSpent -= Barricade.SCRAP_COST_SMALL;
            }
        }
        else if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            if (Barricade.SCRAP_COST_MEDIUM + Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_LARGE)
            {
                Scrap.Instance.scrapAmount += Barricade.SCRAP_COST_MEDIUM;
                _scrapSpent -= Barricade.SCRAP_COST_MEDIUM;
            }
        }
        else if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            return;
        }

        if (Scrap.Instance.scrapAmount >= Barricade.SCRAP_COST_LARGE)
        {
            if (barricade.type == Barricade.BarricadeType.NONE)
            {
                BarricadeHandler.BarricadeCount++;
            }
            Scrap.Instance.scrapAmount -= Barricade.SCRAP_COST_LARGE;

            barricade.type = Barricade.BarricadeType.LARGE;

            UpdateButtonState();
        }
    }
    /// <summary>
    /// The first three checks block the sentry when the current mode's sentry is locked or neither
    /// kind is unlocked. The fourth requires both a mode and a size.
    /// </summary>
    public void TryAndBuyLeftSentry()
    {
        if (barricade.mode == Barricade.BarricadeMode.DEFENSIVE && !BarricadeHandler.isDefensiveSentryUnlocked()) { return; }
        if (barricade.mode == Barricade.BarricadeMode.OFFENSIVE && !BarricadeHandler.isOffensiveSentryUnlocked()) { return; }
        if (!BarricadeHandler.isDefensiveSentryUnlocked() && !BarricadeHandler.isOffensiveSentryUnlocked()) { return; }
        if (!isModeAndTypeChosen()) { return;  }

        // Works as a toggle: an owned sentry is sold back for its full cost; otherwise one is
        // bought if scrap covers it. The redraw runs even when nothing changed.
        if (barricade.sentryLeft)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
            barricade.sentryLeft = false;
        }
        else if (Scrap.Instance.scrapAmount >= barricade.getSentrySingleCost() && isModeAndTypeChosen())
        {
            Scrap.Instance.scrapAmount -= barricade.getSentrySingleCost();
            barricade.sentryLeft = true;

        }
        UpdateButtonState();

    }
    /// <summary>
    /// Follows the same rules as TryAndBuyLeftSentry, for the right side.
    /// </summary>
    public void TryAndBuyRightSentry()
    {
        if (barricade.mode == Barricade.BarricadeMode.DEFENSIVE && !BarricadeHandler.isDefensiveSentryUnlocked()) { return; }
        if (barricade.mode == Barricade.BarricadeMode.OFFENSIVE && !BarricadeHandler.isOffensiveSentryUnlocked()) { return; }
        if (!BarricadeHandler.isDefensiveSentryUnlocked() && !BarricadeHandler.isOffensiveSentryUnlocked()) { return; }
        if (!isModeAndTypeChosen()) { return; }

        if (barricade.sentryRight)
        {
            Scrap.Instance.scrapAmount += barricade.getSentrySingleCost();
            barricade.sentryRight = false;
        }
        else if (Scrap.Instance.scrapAmount >= barricade.getSentrySingleCost() && isModeAndTypeChosen())
        {
            Scrap.Instance.scrapAmount -= barricade.getSentrySingleCost();
            barricade.sentryRight = true;

        }

        UpdateButtonState();
    }
}
