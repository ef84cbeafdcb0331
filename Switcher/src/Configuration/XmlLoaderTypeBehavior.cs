/*
 * Enum of three behaviours for types met by an XML loader.
 */
using System;

namespace Switcher.Configuration
{
    public enum XmlLoaderTypeBehavior
    {
        Serialize,
        Ignore,
        Exception
    }
}
