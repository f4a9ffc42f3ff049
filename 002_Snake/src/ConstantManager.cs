public static class ConstantManager
{
    /// <summary>
    /// A ushort that holds no data, e.g. a coordinate not set yet (0 is a valid one).
    /// </summary>
    public const ushort INVALID_DATA_USHORT = 65535;
}
