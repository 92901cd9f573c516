// Stands in for the CodeStage anti-cheat plug-in's ObscuredInt: an int kept in memory XOR-ed with a random key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private static readonly System.Random _keys = new System.Random();

        private int _key;
        private int _hidden;

        private ObscuredInt(int value)
        {
            _key = _keys.Next();
            _hidden = value ^ _key;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._hidden ^ value._key;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt((int)value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt((int)value - 1);
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }
}
