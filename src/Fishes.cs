/// <summary>
/// Assigns each species its own power of two, from 1 up to 0x8000000, so several species can be
/// combined into one int with bitwise OR and tested individually with AND.
/// </summary>
public enum Fishes
{
	Asp = 1,
	Bream = 2,
	Brook_Trout = 4,
	Brown_Trout = 8,
	Burbot = 0x10,
	Chub = 0x20,
	Crucian_Carp = 0x40,
	Eel = 0x80,
	Ide = 0x100,
	Perch = 0x200,
	Pike = 0x400,
	Prussian_Carp = 0x800,
	Rainbow_Trout = 0x1000,
	Roach = 0x2000,
	Rudd = 0x4000,
	Salmon = 0x8000,
	Tench = 0x10000,
	Zander = 0x20000,
	Ruffe = 0x40000,
	White_Fish = 0x80000,
	Bluegill = 0x100000,
	Crappie = 0x200000,
	Flounder = 0x400000,
	Smelt = 0x800000,
	Catfish = 0x1000000,
	Sturgeon = 0x2000000,
	Largemouth_Bass = 0x4000000,
	Smallmouth_Bass = 0x8000000
}
