/*
 * Log severity levels from DEBUG to ERROR, followed by NOLOG.
 */
namespace KBEngine
{
using UnityEngine;
	
public enum DEBUGLEVEL
{
	DEBUG,
	INFO,
	WARNING,
	ERROR,
	NOLOG
};
}
