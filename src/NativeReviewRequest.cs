/// <summary>
/// Offers a static RequestReview call whose body performs no action.
/// </summary>
public class NativeReviewRequest
{
    public static void RequestReview()
    {
    }
}
