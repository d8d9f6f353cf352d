// Stand-in for the GenericParsing library's GenericParser (not served): a delimited-text reader with only the
// members CYVIVEX.Workflow calls (file and encoding constructors, header row, delimiter, text qualifier,
// buffer limit, Read, ColumnCount, GetColumnName, the column indexer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GenericParsing
{
    /// <summary>
    /// Reads a delimited text file one record per Read(). Fields enclosed in the text qualifier may hold
    /// the delimiter and line breaks; a doubled qualifier inside such a field is one qualifier character.
    /// Empty lines are skipped.
    /// </summary>
    public class GenericParser : IDisposable
    {
        private readonly TextReader _reader;
        private List<string> _columnNames;
        private List<string> _current = new List<string>();
        private bool _headerRead;

        public GenericParser(string file) : this(file, Encoding.UTF8)
        {
        }

        public GenericParser(string file, Encoding encoding)
        {
            _reader = new StreamReader(file, encoding, true);
        }

        public bool FirstRowHasHeader { get; set; }

        public char ColumnDelimiter { get; set; } = ',';

        public char? TextQualifier { get; set; } = '"';

        /// <summary>Longest record, in characters, the parser accepts.</summary>
        public int MaxBufferSize { get; set; } = 4096;

        /// <summary>Number of fields in the current record.</summary>
        public int ColumnCount => _current.Count;

        public string this[int index] => index >= 0 && index < _current.Count ? _current[index] : null;

        /// <summary>Header text of the column, or null when there is no header or no such column.</summary>
        public string GetColumnName(int index)
        {
            if (_columnNames == null || index < 0 || index >= _columnNames.Count)
                return null;
            return _columnNames[index];
        }

        /// <summary>Moves to the next data record; false at the end of the file.</summary>
        public bool Read()
        {
            if (FirstRowHasHeader && !_headerRead)
            {
                _headerRead = true;
                _columnNames = ReadRecord();
                if (_columnNames == null)
                    return false;
            }
            List<string> record = ReadRecord();
            _current = record ?? new List<string>();
            return record != null;
        }

        private List<string> ReadRecord()
        {
            while (true)
            {
                int first = _reader.Peek();
                if (first < 0)
                    return null;
                if (first == '\r' || first == '\n')
                {
                    _reader.Read();
                    continue;
                }
                return ReadFields();
            }
        }

        private List<string> ReadFields()
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            int length = 0;
            while (true)
            {
                int c = _reader.Read();
                if (c < 0)
                    break;
                if (++length > MaxBufferSize)
                    throw new InvalidOperationException("A record is longer than the maximum buffer size of " + MaxBufferSize + " characters.");
                char ch = (char)c;
                if (quoted)
                {
                    if (ch == TextQualifier)
                    {
                        if (_reader.Peek() == TextQualifier)
                        {
                            field.Append(ch);
                            _reader.Read();
                            length++;
                        }
                        else
                            quoted = false;
                    }
                    else
                        field.Append(ch);
                }
                else if (ch == TextQualifier && field.Length == 0)
                    quoted = true;
                else if (ch == ColumnDelimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && _reader.Peek() == '\n')
                        _reader.Read();
                    break;
                }
                else
                    field.Append(ch);
            }
            fields.Add(field.ToString());
            return fields;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
