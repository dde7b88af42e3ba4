using System;
using UnityEngine;
using WildWestSaga;
using WildWestSaga.Businesses;
using WildWestSaga.Pioneers;
using UnityEngine.UI;

namespace WildWestSaga {
    public class ResetCounterHandler : MonoBehaviour {
        [SerializeField] MoneyHandler moneyHandler = null;
        [SerializeField] BusinessesManager colsMan = null;
        [SerializeField] PioneersManager pionMan = null;
        [SerializeField] Text showTimeTxt = null;

        // For optimization purposes
        long lastCalculation;

        void Update() {
            if (DateTime.UtcNow.Ticks > lastCalculation) {
                double pps = colsMan.GetProfitsPerSecondForRunningBusinesses();
                double nPio = pionMan.GetNeededPioneersForReset();
                double cashNow = moneyHandler.AreaProfits;
                double oldPio = pionMan.AreaPioneers;
                double target = pionMan.GetTargetCashAmount();

                // This is added just to calculate the additionally gathered cash from running businesses
                // (if the player does not collect the gathered cash from his businesses before resetting the area)
                cashNow += colsMan.GetIncompleteProfitsFromRunningBusinesses();

                double secondsLeft = 0;
                // In some rare area config, the first time calculation is constant '444' due to a blank
                // percentage field in the bonus queue, this should NEVER happen, but just to be sure.
                if (target == 0) {
                    secondsLeft = (Math.Pow(444 * (nPio + oldPio), 2.2857) - Math.Pow(444 * (oldPio), 2.2857)) / pps;
                }
                else {
                    secondsLeft = (target - cashNow) / pps;
                }

                // A zero pps with a positive remaining amount gives infinity here rather than an
                // exception.
                if (double.IsPositiveInfinity(secondsLeft)) {
                    showTimeTxt.text = "Infinity";
                }
                else if (secondsLeft <= 0) {
                    // Shows "Ready!" only when no more pioneers are needed, otherwise a zero
                    // clock.
                    if (nPio == 0) {
                        showTimeTxt.text = "Ready!";
                    }
                    else {
                        showTimeTxt.text = "00:00:00";
                    }
                }
                else {
                    // TimeSpan.FromSeconds throws OverflowException when secondsLeft exceeds the TimeSpan
                    // range and ArgumentException for NaN, which zero income with nothing left to
                    // earn produces, so both show "Infinity".
                    try {
                        TimeSpan resetChrono = TimeSpan.FromSeconds(secondsLeft);
                        if (resetChrono.TotalDays > 15) {
                            if (resetChrono.TotalDays < 270) {
                                showTimeTxt.text = Math.Truncate(resetChrono.TotalDays) + " Days";
                            }
                            else if (resetChrono.TotalDays < 365 * 3) {
                                // Months count as 30 days, so 300 days shows "10 Months".
                                showTimeTxt.text = Math.Truncate((resetChrono.TotalDays) / 30) + " Months";
                            }
                            else {
                                var numYears = resetChrono.TotalDays / 365;
                                if (numYears > 999) {
                                    showTimeTxt.text = "999+ Years";
                                }
                                else {
                                    showTimeTxt.text = Math.Truncate(numYears) + " Years";
                                }
                            }
                        }
                        else {
                            // Hours are not wrapped at 24, so 2 days and 3 hours shows "51:00:00".
                            showTimeTxt.text = string.Format("{0:00}:{1:00}:{2:00}", Math.Truncate(resetChrono.TotalHours), resetChrono.Minutes, resetChrono.Seconds);
                        }
                    }
                    catch (OverflowException) {
                        showTimeTxt.text = "Infinity";
                    }
                    catch (Exception) {
                        showTimeTxt.text = "Infinity";
                    }
                }
                // Sets the next refresh half a second ahead. Because lastCalculation starts at
                // zero, the first Update always calculates.
                lastCalculation = DateTime.UtcNow.Ticks + TimeSpan.TicksPerSecond / 2;
            }
        }
    }
}
