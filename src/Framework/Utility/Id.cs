/*
 * Wraps an int in a struct that can be created only through the explicit cast from int, since the
 * constructor is private, and that converts back to int implicitly.
 */
using System;

namespace Framework.Utility
{
    [Obsolete("Not currently needed because Stats implements it's Id as an inner class, which is probably preferable")]
    public struct Id {
        int value;

        Id(int value) {
            this.value = value;
        }

        public static explicit operator Id(int value) {
            return new Id(value);
        }

        public static implicit operator int(Id me) {
            return me.value;
        }
    }
}
