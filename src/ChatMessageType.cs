/// <summary>
/// Типы сообщений чата
/// </summary>
public enum ChatMessageType
{
    /// <summary>
    /// Обычное сообщение
    /// </summary>
    Chat,

    /// <summary>
    /// Пользователь подключился
    /// </summary>
    Info_PlayerJoin,

    /// <summary>
    /// Пользователь вышел
    /// </summary>
    Info_PlayerLeft,

    /// <summary>
    /// Получил рыбу
    /// </summary>
    GotFish,

    /// <summary>
    /// Анонс
    /// </summary>
    Announcement
}
