/// <summary>
/// Типы соревнований
/// </summary>
public enum CompetitionType
{
    /// <summary>
    /// Total weight
    /// </summary>
    Total_Weight = 0,

    /// <summary>
    /// Free
    /// </summary>
    Free = 1,

    /// <summary>
    /// Total amount
    /// </summary>
    Total_Amount = 2,

    /// <summary>
    /// Only perch - quantity
    /// </summary>
    Only_Perch_Quantity = 3,

    /// <summary>
    /// Only ruffe - quantity
    /// </summary>
    Only_Ruffe_Quantity = 4,

    /// <summary>
    /// Only pike - quantity
    /// </summary>
    Only_Pike_Quantity = 5,

    /// <summary>
    /// Biggest fish
    /// </summary>
    Biggest_Fish = 6,

    /// <summary>
    /// Three biggest fish
    /// </summary>
    Three_Biggest = 7,

    /// <summary>
    /// Most species
    /// </summary>
    Most_Species = 8,

    /// <summary>
    /// Only perch
    /// </summary>
    Only_Perch = 9,

    /// <summary>
    /// Only trout
    /// </summary>
    Only_Trout = 10,

    /// <summary>
    /// Only pike
    /// </summary>
    Only_Pike = 11,

    /// <summary>
    /// Only mormushka
    /// </summary>
    Only_Mormushka = 12,

    /// <summary>
    /// Only balanced
    /// </summary>
    Only_Balanced = 13,

    /// <summary>
    /// Only smelt
    /// </summary>
    Only_Smelt = 14,

    /// <summary>
    /// Total amount - smelt
    /// </summary>
    Total_Amount_Smelt = 15,

    /// <summary>
    /// Only perch or bass
    /// </summary>
    Only_Perch_Bass = 16,

    /// <summary>
    /// Only catfish
    /// </summary>
    Only_Catfish = 17
}
