// Stand-in for the host platform's product record.
using Puzzle.Predefine.Models;

namespace Puzzle.Predefine.Models
{
    public class ExchangeInfo
    {
        public string Code { get; set; }
    }
}

namespace Puzzle.Predefine.Exhibitor.DataModels
{
    public class ClassTypeInfo
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string ClissifyName { get; set; }
        public ExchangeInfo ExchangeInfo { get; set; }
    }
}
