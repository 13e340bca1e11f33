using System;
using System.Collections.Generic;

namespace CSVHelpers {


    [Serializable]
    public sealed class CsvRecords : List<CsvRecord> {
    }

    [Serializable]
    public sealed class CsvRecord {
        /// <summary>
        /// Gets the number of fields in the record.
        /// </summary>
        public Int32 FieldCount { get => Fields.Count;  }
      
        /// <summary>
        /// Only the list reference is readonly; adding or removing fields changes FieldCount
        /// directly.
        /// </summary>
        public readonly List<string> Fields = new List<string>();
    }
}
