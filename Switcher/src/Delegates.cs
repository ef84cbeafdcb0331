/*
 * Parameterless void delegate; inside namespace Switcher, an unqualified Action binds here rather
 * than to System.Action.
 */
using System;

namespace Switcher
{
    public delegate void Action();
}
