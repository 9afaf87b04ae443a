using System;

namespace BidiControls_Tester
{
    // One record of the complex lists and the data grids.
    public class ComplexData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime Birthday { get; set; }
        public int ID { get; set; }
    }
}
