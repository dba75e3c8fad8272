namespace Snake
{
    /// <summary>
    /// Real-time packet codes exchanged by PGGameSparksManagerSnake; both peers switch on the same
    /// values.
    /// </summary>
    public enum OpCodes
    {
        Ready = 1,
        DiceNumber,
        GET_DICE,
        NEXT_TURN,
        Time,
        LifeCount,
        Msg,
        Init,
        Winner,
        IsPuckRcvd,
        SetPuck,
        KeepAlive,
        PlayerReady,
        CellOpen
    }
}
