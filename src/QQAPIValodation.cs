/*
 * Declares an empty class that holds no state and does no work.
 */
using Facebook;

public class QQAPIValodation {
    public QQAPIValodation() {
    }
}
