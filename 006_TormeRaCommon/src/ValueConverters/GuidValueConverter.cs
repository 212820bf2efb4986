/*
 * XPO converter that stores a list of Guids in one string column. Each Guid is written in braced
 * "B" format and joined with a NUL character, for example "{…}\0{…}". Reading splits on NUL and
 * parses each piece, and pieces that fail to parse are skipped. A null or empty column reads back
 * as an empty list. A null, empty or non-List<Guid> value is stored as an empty string.
 */
using DevExpress.Xpo.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Common.ValueConverters
{
    public class GuidValueConverter : ValueConverter
    {
        public const string Delimiter = "\0";

        public override object ConvertFromStorageType(object value)
        {
            string guids = value as string;

            List<Guid> result = new List<Guid>();

            if (!string.IsNullOrEmpty(guids))
            {
                var split = guids.Split(Delimiter.ToCharArray());

                foreach (var d in split)
                {
                    Guid g;
                    if (Guid.TryParse(d, out g))
                    {
                        result.Add(g);
                    }

                }
            }

            return result;
        }

        public override object ConvertToStorageType(object value)
        {
            List<Guid> guids = value as List<Guid>;

            string result = string.Empty;

            if (guids != null && guids.Count > 0)
            {
                result = string.Join(Delimiter, guids.Select(x => string.Format("{0:B}", x)).ToArray());
            }

            return result;


        }

        public override Type StorageType
        {
            get
            {
                return typeof(string);
            }
        }
    }
}
