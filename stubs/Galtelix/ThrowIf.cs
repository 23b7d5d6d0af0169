// Stand-in for the outside package Galtelix.Infra.Util, which no registry serves.
using System;

namespace Galtelix.Infra.Util
{
    public static class ThrowIf
    {
        public static class Argument
        {
            public static void IsNull(object value, string name)
            {
                if (value == null)
                    throw new ArgumentNullException(name);
            }

            public static void IsNullOrWhiteSpace(string value, string name)
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("Value cannot be null or white space.", name);
            }
        }
    }
}
