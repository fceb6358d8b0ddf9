namespace CustomerScreen {
    /// <summary>
    /// Command type, given by the code of a datagram's first character.
    /// </summary>
    public enum ComType {
        Unknown = 0,
        ItemsAdd = 1,
        ItemsEdit = 2,
        ItemsDel = 3,
        Text = 4,
        SummaryAdd = 5
    }
}
