namespace KompletacjaPLUS.Interfejs.StystemoweRaporty
{
    // Named by a using in Z_Asortyment; the namespace holds no types.
}
