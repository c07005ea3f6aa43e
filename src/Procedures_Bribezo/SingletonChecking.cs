/*
 * Claims a static singleton slot: the first caller with an empty slot stores itself there and gets
 * true, and every later call returns false, even from the stored instance itself.
 */
using System;

namespace Procedures_Bribezo {
   public static class SingletonChecking<Singleton> where Singleton:class {
        public static bool IsFirstInstance(ref Singleton _instance, Singleton _this)
        {
            if (_instance == null)
            {
                _instance = _this;
                return true;
            }
            else if (!(_instance.GetHashCode().Equals(_this.GetHashCode())))
            {
                return false;
            }
            else
                return false;
        }

    }
}
