namespace DCI1
{
    /// <summary>
    /// One draw: its lucky number, its bonus multiplier and its time as HH:mm.
    /// </summary>
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;

        public SpinHistory(string luckyNo, int bonusSpin, string drawTime)
        {
            this.luckyNo = luckyNo;
            this.bonusSpin = bonusSpin;
            this.drawTime = drawTime;
        }
    }

    /// <summary>
    /// The score card's bonus sprites, set in the inspector.
    /// </summary>
    [System.Serializable]
    public class BonusSprites
    {
    }
}
