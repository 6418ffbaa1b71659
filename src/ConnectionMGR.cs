/*
 * Internet counts as present unless reachability is NotReachable, which Program.Start sets when
 * offline is true.
 */
using UnityEngine;

namespace CYRETIX
{
	public class ConnectionMGR {

		public static bool HasInternet {
			get { return Application.internetReachability != NetworkReachability.NotReachable; }
		}
	}
}
