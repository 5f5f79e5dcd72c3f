/*
 * Pairs a CurrencyType with an integer amount, set either at construction or afterward.
 */
using GA;

public class CurrencyItem {
	public CurrencyType type;
	public int value;

	public CurrencyItem () {}

	public CurrencyItem(CurrencyType t, int v) {
		type = t;
		value = v;
	}
}
