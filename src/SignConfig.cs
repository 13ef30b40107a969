/*
 * Fixed table of the seven-day sign-in rewards: each entry pairs a day number with an award type
 * and amount, and GetDayData looks one up by zero-based index.
 */
using UnityEngine;

public class SignConfig
{
    public int day;
    public SignAwardType awardType;
    public int awardAmout;

    public SignConfig(int dayNumber, SignAwardType type, int amount)
    {
        day = dayNumber;
        awardType = type;
        awardAmout = amount;
    }

    private static SignConfig day1 = new SignConfig(1, SignAwardType.Money, 1000);
    private static SignConfig day2 = new SignConfig(2, SignAwardType.Diamond, 50);
    private static SignConfig day3 = new SignConfig(3, SignAwardType.Money, 2000);
    private static SignConfig day4 = new SignConfig(4, SignAwardType.Diamond, 200);
    private static SignConfig day5 = new SignConfig(5, SignAwardType.Money, 3000);
    private static SignConfig day6 = new SignConfig(6, SignAwardType.Money, 5000);
    private static SignConfig day7 = new SignConfig(7, SignAwardType.Box, 1);

    public static SignConfig GetDayData(int dayNumber)
    {
        SignConfig signConfig = day1;
        // Callers pass a zero-based index, so it is shifted to the day numbers 1..7; e.g. index 3
        // returns day 4 (Diamond, 200). Any index outside 0..6 falls back to day 1.
        dayNumber++;
        switch (dayNumber)
        {
            case 1: signConfig = day1; break;
            case 2: signConfig = day2; break;
            case 3: signConfig = day3; break;
            case 4: signConfig = day4; break;
            case 5: signConfig = day5; break;
            case 6: signConfig = day6; break;
            case 7: signConfig = day7; break;
        }
        return signConfig;
    }
}
