public enum SpecialKeyMessageTypeDef
{
}
