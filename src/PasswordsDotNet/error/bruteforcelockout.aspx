<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Passwordstate</title></head><body><p>You have been locked out after too many failed login attempts.</p></body></html>
