/*
 * Bit flags that combine with |, e.g. ENEMY | ALIVE gives 4 + 8 = 12; no value is named 0, so the
 * default value has no name.
 */
using System;

[Flags]
public enum TargetingType
{
	SELF = 1,
	FRIENDLY = 2,
	ENEMY = 4,
	ALIVE = 8,
	DEAD = 16
}
