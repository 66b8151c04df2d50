/*
 * A Dictionary of IUser values keyed by string, with nothing added.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameServices
{
	public class Friends : Dictionary< string, IUser > {}
}
