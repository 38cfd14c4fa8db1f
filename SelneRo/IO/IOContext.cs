/*
 * Holds two public static, assignable strings for HTTP server endpoints.
 */
using UnityEngine;

namespace SelneRo.IO{
	public class IOContext{
		
		public static string HTTP_SERVER_OPTION = "http://203.0.113.10:8080/option.ashx";

		public static string HTTP_SERVER_VERSION = "";
		
	}
	
}
