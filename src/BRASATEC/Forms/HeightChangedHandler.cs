namespace BRASATEC.Forms
{
    /// <summary>
    /// Tells that a control changed its height; iNumPixels is the change, negative for a shrink.
    /// </summary>
    public delegate void HeightChangedHandler(object sender, int iNumPixels);
}
