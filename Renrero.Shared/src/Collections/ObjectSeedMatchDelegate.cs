/*
 * Signature for a check that returns whether an item matches a seed string.
 */
namespace Renrero.Shared.Collections
{
	public delegate bool ObjectSeedMatchDelegate(object item, string seed);
}
