/// <summary>
/// Reads a byte count from a little-endian octet stream, then that many uint tag indices into
/// tagsIndex.
/// </summary>
public class TaskSubTags {
    public byte size;
    public uint[] tagsIndex = new uint[32];

    public TaskSubTags() {
    }

    public void UnMarshal(GNET.Common.OctetsStreamLE os) {
        this.size = os.unmarshal_byte();
        // The array grows only when the count exceeds its length, so only the first size entries
        // are current.
        if (this.tagsIndex == null || this.size > this.tagsIndex.Length) {
            this.tagsIndex = new uint[this.size];
        }
        for (int i = 0; i < this.size; i++) {
            this.tagsIndex[i] = os.unmarshal_uint();
        }
    }
}
