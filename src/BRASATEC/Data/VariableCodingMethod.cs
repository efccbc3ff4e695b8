namespace BRASATEC.Data
{
    /// <summary>
    /// How a coded design writes an attribute: Dummy gives one 0/1 column per level (the
    /// estimation coding), Index one column holding the level number.
    /// </summary>
    public enum VariableCodingMethod
    {
        Dummy,
        Index
    }
}
