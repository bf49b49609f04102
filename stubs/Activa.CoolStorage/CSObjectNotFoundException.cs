// Stand-in for the Activa.CoolStorage ORM: thrown by Read when no row has the key.
using System;

namespace Activa.CoolStorage
{
    public class CSObjectNotFoundException : Exception
    {
        public CSObjectNotFoundException(string message) : base(message)
        {
        }
    }
}
