/*
 * Declares an empty class with no members in the Ferr namespace.
 */
using UnityEngine;

namespace Ferr{
	public class SOUtil{
	}
}
