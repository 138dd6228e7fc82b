/*
 * Tracks three integer balances (energy, biomass and water) and mirrors each one into a UI Text.
 * Start seeds the balances from the starting values and shows them. After that, other code changes
 * the balances through the Set and Update methods. Those methods only change the numbers, so a
 * caller must follow them with the matching Update...UI call before the display changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace objectiveManager
{
public class ResourceManager : MonoBehaviour {
    public int startingEnergy = 10;
    /// <summary>
    /// Unlike energy, these have no default, so they start at 0 unless set in the Inspector.
    /// </summary>
    public int startingWater;
    public int startingBiomass;
    private int energyBalance;
    private int biomassBalance;
    private int waterBalance;
    public Text energyBalanceText;
    public Text biomassBalanceText;
    public Text waterBalanceText;

    private void Start ()
    {
        // The private balances are still 0 here, so these lines briefly show 0 until the UI calls
        // below replace the text. All three Text fields must be assigned, or this throws.
        energyBalanceText.text = energyBalance.ToString();
        biomassBalanceText.text = biomassBalance.ToString();
        waterBalanceText.text = waterBalance.ToString();

        // to initialise them
        SetEnergyBalance (startingEnergy);
        SetBiomassBalance (startingBiomass); 
        SetWaterBalance (startingWater); 
        
        UpdateEnergyUI ();
        UpdateWaterUI ();
        UpdateBiomassUI ();
    }

    public int GetEnergyBalance ()
    {
        return energyBalance;
    }

    public int GetBiomassBalance ()
    {
        return biomassBalance;
    }

    public int GetWaterBalance ()
    {
        return waterBalance;
    }

    public void UpdateEnergyBalance (int amount)
    {
        // Adds a signed delta: from 10, passing -3 gives 7. Nothing stops the balance going below
        // zero.
        energyBalance += amount;
    }

    public void UpdateBiomassBalance (int amount)
    {
        biomassBalance += amount;
    }

    public void UpdateWaterBalance (int amount)
    {
        waterBalance += amount;
    }

    public void SetEnergyBalance (int amount)
    {
        // Replaces the value outright, unlike UpdateEnergyBalance, which adds to it.
        energyBalance = amount;
    }

    public void SetWaterBalance (int amount)
    {
        waterBalance = amount;
    }

    public void SetBiomassBalance (int amount)
    {
        biomassBalance = amount;
    }

    public void UpdateEnergyUI ()
    {
        energyBalanceText.text = energyBalance.ToString ();
    }

    public void UpdateBiomassUI ()
    {
        biomassBalanceText.text = biomassBalance.ToString ();
    }

    public void UpdateWaterUI ()
    {
        waterBalanceText.text = waterBalance.ToString ();
    }
}
}
