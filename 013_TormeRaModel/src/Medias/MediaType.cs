/*
 * Media kinds are numbered from 1 (video, photo, audio), so 0 matches none of them.
 */
namespace TormeRa.Model.Medias {
    public enum MediaType {
        Video=1,
        Foto=2,
        Audio=3
    }
}
